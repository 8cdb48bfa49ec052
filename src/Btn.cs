/*
 * Handles menu and in-game button clicks. Picking a game mode writes it to the GameModeSave found
 * at startup, then loads scene 2 if LifeController reports a life; otherwise it opens the add-life
 * panel. Replay buttons wait for any moving heart to reach the egg before asking GameController to
 * replay, then slide the parent panel up and hide it. Other handlers toggle the ranking, shop, ad
 * and audio views, report events through IniTalkingSdk, and return to scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Btn:MonoBehaviour {
	/// <summary>
	/// Found by name in Awake, so an object named DonotDestory carrying GameModeSave must exist
	/// before any mode button is pressed.
	/// </summary>
	private GameModeSave gms;
	[SerializeField]
	private GameObject rank;
	[SerializeField]
	private GameObject rankPnl;
	[SerializeField]
	private GameObject rankBtn;
	[SerializeField]
	private GameObject shopPnl;
	[SerializeField]
	private GameObject adPnl;
	[SerializeField]
	private GameObject addLifePnl;

    [SerializeField]
    private GameObject addLifeInMainPnl;

    [SerializeField]
    private AudioController ac;

	[SerializeField]
	private UiController uc;

	[SerializeField]
	private Button againBtn;


	public Sprite audioOn;
	public Sprite audioOff;
	public Image audioImg;
	public PlayerImgBtn pib;

	public Transform teachModeEggPos;

	public AudioSource audioSource;

	/// <summary>
	/// Records that HideAudioBtn did the muting, so ShowAudioBtn only unmutes sound it muted
	/// itself.
	/// </summary>
	private bool isHideAudio;

	private void Awake()
	{
		gms=GameObject.Find("DonotDestory").GetComponent<GameModeSave>();
	}
	void Start () {

	}


    //挑战模式按钮
    public void ChallengeMode()
    {	
		gms.nowGameMode=GameMode.CHALLENGE;
		StartGame("挑战模式开始游戏");
    }
    //计时模式按钮
    public void TimeMode()
    {
		gms.nowGameMode=GameMode.TIME;
		StartGame("计时模式开始游戏");
    }
    //道具模式按钮
    public void PropMode()
    {
		//这是经典模式！
		gms.nowGameMode=GameMode.PROP;
		StartGame("经典模式开始游戏");
    }

    /// <summary>
    /// The mode is already stored in gms before this runs. A failed life check leaves that mode set
    /// but stays on the menu.
    /// </summary>
    private void StartGame(string _eventName)
    {
        if (!LifeController.instance.GetLife())
        {
            addLifePnl.SetActive(true);
            IniTalkingSdk.Instance.OnEvent("主菜单生命不足弹出广告框");
            return;
        }
        IniTalkingSdk.Instance.OnEvent(_eventName);
		pib.SendLogEvent ();
		ac.PlaySound (3);
        SceneManager.LoadScene(2);
    }

	public void AgainGameInTeachMode()
	{
		GameController gc = GameObject.Find ("GameController").GetComponent<GameController> ();

		if (gc.isCanReplay) {
			gc.RePlay (Camera.main.ScreenToWorldPoint (teachModeEggPos.position));

			// The button image stays hidden during the slide; LaterHideOverPnl turns it back on
			// after about one second.
			transform.GetComponent<Image> ().enabled = false;
			StartCoroutine (LaterHideOverPnl (transform.parent));
		}

		

	}

    //再来一次
    public void AgainGame()
    {
        if (!LifeController.instance.GetLife())
        {
            addLifePnl.SetActive(true);
            return;
        }
        againBtn.enabled = false;
        IniTalkingSdk.Instance.OnEvent("点击play按钮");
        HeartMove hm=null;
        // Go() is called on every active heart in order, and the last one returning true is kept.
        foreach(GameObject go in uc.hearts)
        {
            if (go.activeInHierarchy && go.GetComponent<HeartMove>().Go())
            {
                hm = go.GetComponent<HeartMove>();
            }
        }
        // With a moving heart, the replay waits until that heart reaches the egg; with none, it
        // replays at once.
        if (hm != null)
        {
            StartCoroutine(AgainInvoke(hm));
        }
        else
        {
            GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
            if (gc.isCanReplay)
            {
                gc.RePlay(Camera.main.ScreenToWorldPoint(transform.position));

                gameObject.GetComponent<Image>().enabled = false;
                StartCoroutine(LaterHideOverPnl(transform.parent));
            }
        }

    }
    //再来一次调用
    IEnumerator AgainInvoke(HeartMove hm)
    {
        // hm.isToEgg is polled every frame, and if it never becomes true the replay never happens.
        yield return new WaitUntil(() => hm.isToEgg);
        GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
        if (gc.isCanReplay)
        {
            gc.RePlay(Camera.main.ScreenToWorldPoint(this.transform.position));

            this.transform.GetComponent<Image>().enabled = false;
            StartCoroutine(LaterHideOverPnl(transform.parent));
        }
    }


    //退出游戏
    public void QuitGame()
    {
        Application.Quit();
    }

    //返回菜单
    public void BackToMenu()
    {
        if (GameObject.Find("GameController").GetComponent<GameController>().Gamemode == GameMode.Teach)
        {
            // lifeCostInTeachMode values 1 to 6 map to a matching event. Any other value sends no
            // cost event, but the tutorial-end event still goes out.
            string costEvent = string.Empty;
            switch (GameObject.Find("GameController").GetComponent<GameController>().lifeCostInTeachMode)
            {
                case 1: 
                    costEvent = "消耗1生命";break;
                case 2: 
                    costEvent = "消耗2生命";break;
                case 3: 
                    costEvent = "消耗3生命";break;
                case 4: 
                    costEvent = "消耗4生命";break;
                case 5: 
                    costEvent = "消耗5生命";break;
                case 6: 
                    costEvent = "消耗6生命";break;
            }
            if(costEvent!=string.Empty)
                IniTalkingSdk.Instance.OnEvent(costEvent);
            IniTalkingSdk.Instance.OnEvent("新手教程结束");
        }
            
        // timeScale is global and survives scene loads, so it is reset to 1 to keep a paused game
        // from carrying into scene 1.
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }
    //关闭排行榜界面
    public void CloseRankingList()
    {
        ac.PlaySound(2);
        rank.SetActive(false);
        rankPnl.SetActive(false);
        rankBtn.SetActive(true);
    }
    //显示排行榜界面
    public void ShowRankingList()
    {
        IniTalkingSdk.Instance.OnEvent("点击排行榜");
        ac.PlaySound(4);
        rank.SetActive(true);
        rankBtn.SetActive(false);
        rank.GetComponent<Animator>().SetBool("Play", true);
        // CheckAniOver later fills the score texts and swaps rank for rankPnl.
        StartCoroutine(CheckAniOver());
    }

	//shop
	public void ShowShop()
	{
		shopPnl.SetActive (true);
	}

	public void ShareImg1()
	{
		Share.instance.ShareBtnPress ();
        ac.PlaySound(2);
	}
	public void ShareImg2()
	{
		Share.instance.ShareBtnPress ();
        ac.PlaySound(9);
	}

	public void ShowAdPnl()
	{
		adPnl.SetActive (true);
		IniTalkingSdk.Instance.OnEvent ("点击加号弹出广告框");
	}

	public void HideAudioBtn()
	{
		// Acts only while audio is on, so repeated calls cannot flip it back on.
		if (AudioController.isPlayAudio) {
			AudioBtn ();
			isHideAudio = true;
		}
	} 
	public void ShowAudioBtn()
	{
		if (isHideAudio) {
			AudioBtn ();
			isHideAudio = false;
		}
	}

	public void AudioBtn()
	{
		AudioController.isPlayAudio = !AudioController.isPlayAudio;
		audioSource.enabled = AudioController.isPlayAudio;
		// Stores 1 for on and -1 for off under IsPlayAudio.
		PlayerPrefs.SetInt ("IsPlayAudio",AudioController.isPlayAudio?1:-1);
		if (AudioController.isPlayAudio) {
			audioImg.sprite = audioOn;
		} else {
			audioImg.sprite = audioOff;
		}
	}

	//排行界面文字动画
	IEnumerator CheckAniOver()
	{
		Animator ani =rank.GetComponent<Animator>();


		//播放动画
		for (float i = 0; i < 0.35f; i += Time.deltaTime) {
			yield return new WaitForEndOfFrame();
		}

		// Child i of rankPnl receives strs[i], so the three Text children must follow this key
		// order. A missing key reads as 0.
		string[] strs = new string[3] { "MaxScoreProp", "MaxScoreTime", "MaxScore" };
		for (int i = 0; i < 3; i++) {
			Text t = rankPnl.transform.GetChild (i).GetComponent<Text> ();
			t.text = PlayerPrefs.GetInt (strs [i]).ToString ();
		}
		rankPnl.SetActive (true);
		ani.SetBool ("Play", false);
		rank.SetActive (false);
	}

	IEnumerator LaterHideOverPnl(Transform pnlTrans)
	{
		// Moves the panel up 1000 units per second for about one second, then hides it and
		// restores its start position so it can be shown again. For example, at 60 fps each frame
		// moves it about 16.7 units.
		Vector2 original = pnlTrans.position;
		float time = 0;
		while (time <= 1) {
			time += Time.deltaTime;
			pnlTrans.Translate (new Vector2(0,1000) * Time.deltaTime);
			if (time >= 1) {
				transform.GetComponent<Image> ().enabled = true;
				pnlTrans.gameObject.SetActive (false);
				pnlTrans.position = original;
			}
			yield return null;
		}
	}


}

/*
 * Runs one play session. It spawns the player, then each frame stacks circles upward ahead of the
 * player, adds sky backgrounds as the player climbs and, in TIME mode, counts the clock down. Each
 * circle gets a reward prop at its centre and, depending on the mode, may get a power-up or bomb
 * halfway to the next circle. GameJudge chooses between a reborn panel, an add-score panel and
 * GameOver, and the WatchVedioController callbacks lead back into GameContinue, Dash or GameOver.
 * GameOver saves the best score and coins in PlayerPrefs and clears circles and props after a
 * delay. RePlay and CreatePlayer then restart spawning from the start marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

    bool canBgMove = true;
    /// <summary>
    /// Cleared by GameOver and set again by RePlay; Update spawns nothing while it is false.
    /// </summary>
    bool canCreate = true;
    /// <summary>
    /// Next countdown mark for the warning beep. Starting from 3.9, Update plays sound 8 as the
    /// clock drops below 3.9, 2.9 and 1.9, lowering this by one each time; once it reaches 0.9 the
    /// tipTime &gt; 1 check stops further beeps. RePlay restores 3.9.
    /// </summary>
    float tipTime = 3.9f;

    [SerializeField]
    GameObject circlePrefab;
    [SerializeField]
    GameObject circlePrefabInTeachMode;
    [SerializeField]
    GameObject changePropPrefab;
    [SerializeField]
    GameObject rewardPropPrefab;
    [SerializeField]
    GameObject skyPrefab;
    [SerializeField]
    GameObject effPrefab;
    [SerializeField]
    GameObject timePropPrefab;
    [SerializeField]
    GameObject sandyPropPrefab;
    [SerializeField]
    GameObject doublePropPrefab;
    [SerializeField]
    GameObject shieldPropPrefab;
    [SerializeField]
    GameObject bombPropPrefab;

    /// <summary>
    /// Live circles in spawn order; the last entry is the anchor CreateItem measures the next gap
    /// from. Entries leave through RemoveCircle or RemoveAllCircle.
    /// </summary>
    List<Circle> circleHasCreated;
    List<GameObject> skys;

    /// <summary>
    /// Bombs spawned in TIME and PROP modes, kept so AppointPlayer can point them at a new player;
    /// GameOver clears the list.
    /// </summary>
    public List<BombProp> bombList;

    PlayerController pc;


    [SerializeField]
    Transform pos;
    [SerializeField]
    Transform bgStartTrans;
    [SerializeField]
    Transform propTrans;
    [SerializeField]
    Transform circleTrans;

    static bool isFirstGame = false;
    /// <summary>
    /// Fixed part of the gap between circles; CreateItem adds randDis (4 to 10) to it, so circles
    /// end up 14 to 20 units apart.
    /// </summary>
    float interval = 10f;



    /// <summary>
    /// Last known player position; Update keeps spawning while circlePos is less than 50 units
    /// above it. RePlay points it at the egg effect until a new player exists.
    /// </summary>
    Vector3 circleJudgePos;
    /// <summary>
    /// Height of the highest sky so far; once the player climbs past it, CreateSky places the next
    /// one 64 units up.
    /// </summary>
    Vector3 bgPos;
    /// <summary>
    /// The first circle of a run is placed here, and each CreateItem raises it by the gap the next
    /// circle will use, so it matches the next spawn height.
    /// </summary>
    Vector3 circlePos;



    /// <summary>
    /// Set by LaterShowOver once the game-over screen is up, cleared by RePlay.
    /// </summary>
    public bool isCanReplay;
    /// <summary>
    /// While true, GetRewrdProp doubles rewards from props; GameOver in PROP mode turns it off.
    /// </summary>
    public bool isInDouble;



    float timeModeTime = 30.99f;
    /// <summary>
    /// TIME-mode clock in seconds: counted down in Update, raised by AddTime and reset to
    /// timeModeTime by RePlay.
    /// </summary>
    float time = 30.99f;
    /// <summary>
    /// Seconds since the last spawn; CreateItem zeroes it.
    /// </summary>
    float createInterval;

    /// <summary>
    /// Extra gap drawn in CreateItem after a circle is placed. It sets both where the next circle
    /// goes and, through CreateProp, the midpoint used for this circle's prop.
    /// </summary>
    public float randDis = 0;
    [SerializeField]
    private UiController uc;
    /// <summary>
    /// Score of the current run; GameOver saves it as a best score and adds it to the coin total.
    /// </summary>
    int rewardPropNum = 0;
    int maxScore;
    int circleCreateNum;

    CameraFlw cf;
    AudioController ac;

    GameModeSave gms;
    GameMode gameMode;

    /// <summary>
    /// Starts at 1 and grows by one on each Teach-mode RePlay; reported when the app quits.
    /// </summary>
    public int lifeCostInTeachMode = 1;

    public GameMode Gamemode
    {
        get
        {
            return gameMode;
        }
    }
    /// <summary>
    /// 是否在编辑模式
    /// </summary>
    public bool isInEditor = false;

    void Awake()
    {
        // Time.timeScale is global and the panel coroutines leave it at 0.1, so a fresh scene
        // resets it before anything runs.
        Time.timeScale = 1;
        Ini();
    }
    private void Start()
    {
        // Runs after the Ini call in Awake, so pc already exists when Teach mode reads its colour.
        SetGameMode();
        if (!isFirstGame)
        {
            isFirstGame = true;
        }
    }

    void Update()
    {
        createInterval += Time.deltaTime;
        // Spawning comes before the pc null check, so it continues while no player exists; the
        // 50-unit look-ahead is measured from the last recorded player position.
        if (canCreate && circlePos.y - circleJudgePos.y < 50)
        {
            // Until two circles exist the 0.5 s throttle is skipped, so a run starts with two
            // circles on consecutive frames.
            if (createInterval > 0.5f || circleHasCreated.Count < 2)
            {
                CreateItem();
            }
        }


        if (pc == null)
        {
            return;
        }
        circleJudgePos = pc.transform.position;

        // At most one sky per frame; a fast climb catches up over several frames.
        if (pc.transform.position.y > bgPos.y)
        {
            CreateSky();
        }



        if (gameMode == GameMode.TIME)
        {
            time -= Time.deltaTime;
            uc.RefreshTime(time);
            if (time < tipTime && tipTime > 1f)
            {
                tipTime--;
                ac.PlaySound(8);
            }
            // TimeOver is called on every frame while the clock stays at or below 0.9, not only
            // once.
            if (time <= 0.9f)
            {
                pc.TimeOver();
            }
        }

    }

    /// <summary>
    /// 游戏模式
    /// </summary>
    void SetGameMode()
    {
        // The chosen mode is held on the persistent DonotDestory object, which must be present in
        // the scene.
        gameMode = GameObject.Find("DonotDestory").GetComponent<GameModeSave>().nowGameMode;
        switch (gameMode)
        {
            case GameMode.CHALLENGE:
                break;
            case GameMode.TIME:
                uc.ShowTimer();
                break;
            case GameMode.PROP:
                uc.propBtn.SetActive(true);
                // The prop help panel opens by itself only the first time, tracked by a
                // PlayerPrefs key.
                if (!PlayerPrefs.HasKey("FirstShowProp"))
                {
                    PlayerPrefs.SetInt("FirstShowProp", 1);
                    uc.ShowPropPnl();
                }
                break;
            case GameMode.Teach:
                // Swapping the reference makes every later CreateItem use the teaching circle; its
                // collider is set on the prefab itself to match the player's colour.
                circlePrefab = circlePrefabInTeachMode;
                // Logo reads this key to pick which scene to load.
                PlayerPrefs.SetInt("FirstPlay", 1);
                circlePrefab.GetComponent<Circle>().SetCollider2D(pc.M_Color);
                uc.ShowNewbeeTip();
                break;
            default:
                break;
        }
    }
    void Ini()
    {
        bgPos = bgStartTrans.position;
        // Both spawn trackers start from scene markers; RemoveAllSky and RePlay return them there.
        circlePos = pos.position;


        circleHasCreated = new List<Circle>();
        skys = new List<GameObject>();

        cf = GameObject.FindWithTag("MainCamera").GetComponent<CameraFlw>();
        ac = GameObject.Find("AudioController").GetComponent<AudioController>();
        gms = GameObject.Find("DonotDestory").GetComponent<GameModeSave>();

        // The player prefab comes from the persistent mode holder; the camera is told to follow it
        // before it is moved to its start point (0, -2.92).
        GameObject player = Instantiate(gms.playerPrefab);
        player.name = "Player";
        cf.SetTrans(player.transform);
        player.transform.position = new Vector2(0, -2.92f);

        pc = player.GetComponent<PlayerController>();


        circleJudgePos = pc.transform.position;

        // The registered callbacks read pc when they run, so they act on whichever player is
        // current at that time.
        RegisterAction();
    }
    void RegisterAction()
    {
        // These are static fields, so assigning replaces any handlers left from an earlier scene.
        WatchVedioController.reboronAction = GameContinue;
        WatchVedioController.overAction =
            () =>
            {
                // Restored before Invoke because Invoke runs on scaled time; at the panels' 0.1
                // scale the 0.4 s delay would last 4 s.
                Time.timeScale = 1;
                Invoke("GameOver", 0.4f);
            };
        WatchVedioController.addScoreAction =
            () =>
            {
                pc.Dash();
                Time.timeScale = 1;
            };
    }

    void SetCirclePrefab()
    {
        // Changing the prefab makes circles spawned from now on match pc's current colour.
        circlePrefab.GetComponent<Circle>().SetCollider2D(pc.M_Color);
    }

    void SetCircieHseCreated()
    {
        foreach (Circle circle in circleHasCreated)
        {
            circle.SetCollider2D(pc.M_Color);
        }
    }

    public void ChangeCircle()
    {
        SetCirclePrefab();
        SetCircieHseCreated();
    }

    public void RemoveCircleCol()
    {
        foreach (Circle circle in circleHasCreated)
        {
            circle.RemoveAllColliders();
        }
        // The prefab is stripped too, so circles spawned afterwards copy the same state.
        circlePrefab.GetComponent<Circle>().RemoveAllColliders();
    }

    void CreateItem()
    {
        // Later circles sit one gap above the newest circle. Example: newest at y 20 with randDis
        // 6 puts this one at 36; a new randDis of 5 then places its prop at 36 + 5 + 2.5 = 43.5
        // and the next circle at 51, so the prop sits midway.
        Vector3 tempPos = circlePos;
        if (circleHasCreated.Count > 0)
        {
            tempPos = circleHasCreated[circleHasCreated.Count - 1].transform.position + new Vector3(0, randDis + interval, 0);
        }
        GameObject circle = Instantiate(circlePrefab);
        circleCreateNum++;
        circle.transform.parent = circleTrans;
        circle.transform.position = tempPos;
        Circle script = circle.GetComponent<Circle>();
        if (pc != null)
        {
            // Circles spawned while no player exists get no target; CreatePlayer fills it in
            // later.
            script.PlayerTtrans = pc.transform;
        }
        script.Gc = this;
        circleHasCreated.Add(script);
        // Every circle gets a reward prop at its own centre, in every mode.
        GameObject rewardProp = Instantiate(rewardPropPrefab);
        rewardProp.transform.position = tempPos;
        rewardProp.transform.parent = propTrans;
        randDis = Random.Range(4.0f, 10f);
        // Teach mode stops here with no extra prop, but the trackers still advance.
        if (gameMode == GameMode.Teach)
        {
            circlePos += new Vector3(0, randDis + interval, 0);
            createInterval = 0;
            return;
        }
        else if (gameMode == GameMode.TIME)
        {
            // r % 4 == 0 holds for 25 of the 100 values, so a quarter of circles get a bomb and
            // the rest a time prop.
            int r = Random.Range(0, 100);
            if (r % 4 == 0)
            {
                GameObject bomb = CreateProp(tempPos, bombPropPrefab);
                // The bomb gets half the new random gap and the player to track; when pc is null
                // here, AppointPlayer from CreatePlayer sets it later.
                bomb.GetComponent<BombProp>().disToCircle = randDis / 2f;
                if (pc != null)
                {
                    bomb.GetComponent<BombProp>().playerTrans = pc.transform;
                }
                bombList.Add(bomb.GetComponent<BombProp>());
            }
            else
            {
                CreateProp(tempPos, timePropPrefab);
            }
        }
        else if (gameMode == GameMode.CHALLENGE)
        {
            // r >= 7 covers 3 of the 10 values, a 30% chance of a change prop.
            int r = Random.Range(0, 10);
            if (r >= 7)
            {
                CreateProp(tempPos, changePropPrefab);
            }
        }
        else if (gameMode == GameMode.PROP)
        {
            // Only even r gives a prop (50%). Among 1 to 100, even 2 to 10 gives a bomb (5%), 12
            // to 30 sandy (10%), 32 to 50 double (10%), 52 to 70 shield (10%) and 72 to 100 change
            // (15%).
            int r = Random.Range(1, 101);
            if (r % 2 == 0)
            {
                if (r <= 10)
                {
                    GameObject bomb = CreateProp(tempPos, bombPropPrefab);
                    bomb.GetComponent<BombProp>().disToCircle = randDis / 2f;
                    if (pc != null)
                    {
                        bomb.GetComponent<BombProp>().playerTrans = pc.transform;
                    }
                    bombList.Add(bomb.GetComponent<BombProp>());
                }
                else if (r <= 30)
                {
                    CreateProp(tempPos, sandyPropPrefab);
                }
                else if (r <= 50)
                {
                    CreateProp(tempPos, doublePropPrefab);
                }
                else if (r <= 70)
                {
                    CreateProp(tempPos, shieldPropPrefab);
                }
                else
                {
                    CreateProp(tempPos, changePropPrefab);
                }
            }
        }
        // Advanced by the same gap the next circle will use, so circlePos keeps matching the next
        // spawn height.
        circlePos += new Vector3(0, randDis + interval, 0);
        createInterval = 0;
    }

    GameObject CreateProp(Vector3 tempPos, GameObject prefab)
    {
        GameObject mod = Instantiate(prefab);
        // x is forced to 0. y is the midpoint between tempPos and the next circle, which relies on
        // randDis having already been redrawn.
        mod.transform.position = new Vector3(0, tempPos.y + (interval / 2f + randDis / 2f), 0);
        mod.transform.parent = propTrans;
        return mod;
    }
    void CreateFirstProp(Vector3 tempPos)
    {
        GameObject mod = Instantiate(changePropPrefab);
        mod.transform.position = new Vector3(0, tempPos.y - 8f, 0);
        mod.transform.parent = propTrans;
    }
    public void RemoveCircle(Circle circle)
    {
        // Only stops tracking; the object itself is not destroyed here.
        circleHasCreated.Remove(circle);
    }
    void RemoveAllCircle()
    {
        // The count is captured first because RemoveAt(0) shrinks the list on each pass.
        int circleNum = circleHasCreated.Count;
        for (int i = 0; i < circleNum; i++)
        {
            GameObject gb = circleHasCreated[0].gameObject;
            circleHasCreated.RemoveAt(0);
            Destroy(gb);
        }
    }
    void CreateSky()
    {
        bgPos += new Vector3(0, 64, 0);
        GameObject sky = Instantiate(skyPrefab);
        sky.transform.position = bgPos;
        skys.Add(sky);
    }
    public void RemoveAllSky()
    {
        int num = skys.Count;
        for (int i = 0; i < num; i++)
        {
            GameObject gb = skys[0];
            skys.RemoveAt(0);
            Destroy(gb);
        }
        // Resetting bgPos lets skies be laid from the start marker again.
        bgPos = bgStartTrans.position;
    }
    void RemoveAllProp()
    {
        int count = propTrans.childCount;
        // Walks children from the end; Destroy is deferred to the end of the frame, so the indices
        // stay valid.
        for (int i = count - 1; i >= 0; i--)
        {
            Destroy(propTrans.GetChild(i).gameObject);
        }
    }

    void DealScore(string maxStr)
    {
        // Keeps the larger of the saved best and this run's score. Example: best 12 and run 8
        // shows 8 and 12 and saves 12; run 15 saves 15. With no key yet, the run itself becomes
        // the best.
        if (PlayerPrefs.HasKey(maxStr))
        {
            int tmp = PlayerPrefs.GetInt(maxStr);
            if (tmp < rewardPropNum)
            {
                tmp = rewardPropNum;
            }
            uc.ShowScore(rewardPropNum, tmp);
            PlayerPrefs.SetInt(maxStr, tmp);
        }
        else
        {
            PlayerPrefs.SetInt(maxStr, rewardPropNum);
            uc.ShowScore(rewardPropNum, rewardPropNum);
        }
    }

    void SaveCoin(int _coin)
    {
        // GetInt yields 0 for a missing key, so the total starts from zero; the amount is also
        // reported as an event.
        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + _coin);
        var dic = new Dictionary<string, object>() {
        { "数量",_coin}
        };
        IniTalkingSdk.Instance.OnEvent("游戏代币获得", dic);

    }

    public void GameJudge()
    {
        // First failure of a run: Teach mode ends after 0.7 s, and other modes offer the reborn
        // panel.
        if (!pc.hasReborn)
        {
            if (gameMode == GameMode.Teach)
            {
                Invoke("GameOver", 0.7f);
            }
            else
            {
                StartCoroutine(LaterShowRebornPnl());
            }
        }
        else
        {
            // After a reborn, an even roll (50 of 100 values) or a finished dash ends the game;
            // otherwise the add-score panel is offered.
            int isOver = Random.Range(0, 100);
            if (isOver % 2 == 0 || pc.finshedDash)
            {
                Invoke("GameOver", 0.8f);
            }
            else
            {
                StartCoroutine(LaterShowAddScorePnl());
            }
        }
    }

    /// <summary>
    /// 游戏结束，开启结算界面
    /// </summary>
    public void GameOver()
    {
        // Undoes the 0.1 scale a panel may have left.
        Time.timeScale = 1;
        Rigidbody2D rbody = pc.GetComponent<Rigidbody2D>();
        // The player drops with gravity 1.5 and a 10-unit downward push. Removing its collider
        // lets it fall through everything, and it is destroyed after 0.5 s.
        rbody.gravityScale = 1.5f;
        rbody.simulated = true;
        rbody.velocity = Vector2.down * 10f;
        Destroy(pc.GetComponent<Collider2D>());
        Destroy(pc.gameObject, 0.5f);
        PlayAudioSound(2);
        // Spawning stops until RePlay.
        canCreate = false;
        circleCreateNum = 0;
        switch (gameMode)
        {
            case GameMode.CHALLENGE:
                DealScore("MaxScore");
                break;
            case GameMode.TIME:
                DealScore("MaxScoreTime");
                StopAudioSound(5);
                break;
            case GameMode.PROP:
                if (isInDouble)
                {
                    uc.DoubleTwinkle(true);
                    isInDouble = false;
                }
                StopAudioSound(5);
                DealScore("MaxScoreProp");
                break;
            case GameMode.Teach:
                // Teach mode saves no best score: current and best both show the run's score, and
                // lives are refilled to the maximum.
                uc.ShowScore(rewardPropNum, rewardPropNum);
                LifeController.instance.LifeToMax();
                break;
            default:
                break;
        }
        // In every mode the run's score is also added to coins.
        SaveCoin(rewardPropNum);
        cf.Gameover();
        ac.GameOver();

        bombList.Clear();
        // Circles and props are cleared 0.5 s later, once the over screen shows.
        StartCoroutine(LaterShowOver());
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void GameContinue()
    {
        // Restored first because the countdown waits on scaled seconds.
        Time.timeScale = 1;
        StartCoroutine(ThreeToZeroToReborn());
    }

    public void RePlay(Vector3 pos)
    {
        SetCircleRot(true);

        // Resets the score and reopens spawning. The spawn height goes back to the start marker
        // (this.pos, not the parameter), while the look-ahead and camera follow an egg effect at
        // the given height.
        rewardPropNum = 0;
        uc.RewardPropNumRefresh(0);
        canCreate = true;
        ac.PlaySound(3);
        GameObject egg = Instantiate(effPrefab);
        egg.transform.position = new Vector3(0, pos.y, 0);
        circlePos = this.pos.position;
        circleJudgePos = egg.transform.position;
        cf.SetTrans(egg.transform);
        cf.m_GameOver = false;
        if (gameMode == GameMode.TIME)
        {
            tipTime = 3.9f;
            time = timeModeTime;
            uc.RefreshTime(time);
        }
        else if (gameMode == GameMode.Teach)
        {
            // Each Teach-mode replay counts one more life for the quit event.
            lifeCostInTeachMode++;
        }
        isCanReplay = false;
        if (!isInEditor)
        {
        }
    }
    public void CreatePlayer(Vector3 pos)
    {
        ac.GameContinue();

        GameObject player = Instantiate(gms.playerPrefab);
        player.transform.position = pos;
        player.name = "Player";
        cf.SetTrans(player.transform);

        pc = player.GetComponent<PlayerController>();
        // Circles and bombs still hold the old player's transform, so they are pointed at the new
        // one.
        foreach (Circle circle in circleHasCreated)
        {
            circle.PlayerTtrans = player.transform;
        }
        AppointPlayer(player.transform);
    }
    public void AppointPlayer(Transform trans)
    {
        foreach (BombProp bp in bombList)
        {
            bp.playerTrans = trans;
        }
    }
    public void SetCircleRot(bool _b)
    {
        foreach (Circle circle in circleHasCreated)
        {
            circle.isRot = _b;
        }
    }
    #region 获取鞋子音乐并刷新UI

    public void GetRewrdProp(int _num, bool _isProp)
    {
        // Only props are doubled and play sound 1. Example: _num 1 from a prop gives 2 while
        // doubled and 1 otherwise, and gives 1 whenever _isProp is false.
        int num = _isProp ? (isInDouble ? _num * 2 : _num) : _num;
        if (_isProp)
        {
            PlayAudioSound(1);
        }
        rewardPropNum += num;
        uc.RewardPropNumRefresh(rewardPropNum);
    }

    #endregion 获取鞋子音乐并刷新UI
    #region 音效
    public void PlayAudioSound(int num)
    {
        ac.PlaySound(num);
    }
    public void StopAudioSound(int num)
    {
        ac.StopAudioSound(num);
    }
    public AudioSource GetAudioSource(int num)
    {
        return ac.GetAudioSource(num);
    }
    #endregion 音效

    #region 判断是否是第一次游戏
    void JudgeIsFirstPlay()
    {
        if (PlayerPrefs.HasKey("HavePlayed"))
        {
            return;
        }
        PlayerPrefs.SetInt("HavePlayed", 1);
        uc.ShowNewbeeTip();
    }

    public void AddTime(float times)
    {
        // No upper bound; the display is refreshed at once.
        time += times;
        uc.RefreshTime(time);
    }

    IEnumerator LaterShowOver()
    {
        // Waits out the 0.5 s player fall started in GameOver.
        yield return new WaitForSeconds(0.5f);

        uc.ShowGameOver();
        isCanReplay = true;
        RemoveAllCircle();
        RemoveAllProp();
    }

    IEnumerator LaterShowRebornPnl()
    {
        // After 1 s the player is frozen in place and time slowed to 0.1. The 0.045 s wait is in
        // scaled time, about 0.45 s real, before the panel shows.
        yield return new WaitForSeconds(1);
        SetCircleRot(true);
        Rigidbody2D rbody = pc.GetComponent<Rigidbody2D>();
        rbody.velocity = Vector2.zero;
        rbody.simulated = false;
        rbody.gravityScale = 0;
        Time.timeScale = 0.1f;
        yield return new WaitForSeconds(0.045f);
        uc.ShowWatchVedioRbPnl();
    }

    IEnumerator ThreeToZeroToReborn()
    {
        // Shows 3, 2, 1 and 0 for one second each, 4 s in all, then hides the number and revives
        // the player.
        for (int i = 3; i >= 0; i--)
        {
            uc.RefreshNumber(i, true);
            yield return new WaitForSeconds(1);
        }
        uc.RefreshNumber(0, false);

        pc.Reborn();
    }

    IEnumerator LaterShowAddScorePnl()
    {
        // Same freeze as the reborn panel but sooner: 0.45 s, then 0.05 scaled seconds, about 0.5
        // s real.
        yield return new WaitForSeconds(0.5f-0.05f);
        SetCircleRot(true);
        Rigidbody2D rbody = pc.GetComponent<Rigidbody2D>();
        rbody.velocity = Vector2.zero;
        rbody.simulated = false;
        rbody.gravityScale = 0;
        Time.timeScale = 0.1f;
        yield return new WaitForSeconds(0.05f);
        uc.ShowAddLifePnl();
    }

    private void OnApplicationQuit()
    {
        if (gameMode == GameMode.Teach)
        {
            string costEvent=string.Empty;
            // Only counts of 1 to 6 get a label; anything else leaves costEvent empty.
            switch (lifeCostInTeachMode)
            {
                case 1:
                    costEvent = "消耗1生命";
                    break;
                case 2:
                    costEvent = "消耗2生命";
                    break;
                case 3:
                    costEvent = "消耗3生命";
                    break;
                case 4:
                    costEvent = "消耗4生命";
                    break;
                case 5:
                    costEvent = "消耗5生命";
                    break;
                case 6:
                    costEvent = "消耗6生命";
                    break;
                default:
                    break;
            }
            if (costEvent != string.Empty)
            {
                IniTalkingSdk.Instance.OnEvent(costEvent);
            }
        }
    }
    #endregion
}

/*
 * Holds the in-game UI references and exposes calls that show or hide panels and write numbers
 * into text fields. Game over shows the score and over panels, shows the tips when LifeController
 * reports no lives left, and shows one heart per remaining life. The last of those hearts is
 * marked isIn for HeartMove. A newbie tip swaps overPnl and nowTxt for the teach-mode panel, so
 * later game-over and score calls write to that panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiController : MonoBehaviour {
    [SerializeField]
    GameObject overPnl;
    [SerializeField]
    Text rewardPropTxt;
    [SerializeField]
    Text nowTxt;
    [SerializeField]
    Text maxTxt;
    [SerializeField]
    GameObject timeImg;
    [SerializeField]
    Text tipTxt;
    [SerializeField]
    Text timeTxt;
    [SerializeField]
    GameObject scorePnl;
    [SerializeField]
    GameObject propPnl;
    [SerializeField]
    GameObject watchVedioRbPnl;
    [SerializeField]
    GameObject watchVedioAddLifePnl;
    [SerializeField]
    GameObject practiceOjb;
    [SerializeField]
    GameObject tips;
    [SerializeField]
    Text numberTxt;
    [SerializeField]
    Sprite teachBg;
    [SerializeField]
    Sprite normalBg;
    [SerializeField]
    GameObject teachModeOverPnl;
    [SerializeField]
    Animator scoreAnimator;

    public GameObject[] hearts;

    public GameObject propBtn;

    /// <summary>
    /// The running HideMsg, kept so that ShowTips can restart the 3 s countdown.
    /// </summary>
    Coroutine hideMsg;

    void Start() {

    }

    void Update() {
        // Any click hides tipTxt; CloseNewbeeTip also waits for a click.
        if (Input.GetMouseButtonDown(0) && tipTxt.gameObject.activeInHierarchy) {
            tipTxt.gameObject.SetActive(false);
        }
    }

    public void ShowGameOver() {
        scorePnl.SetActive(true);
        overPnl.SetActive(true);
        // The over panel's child 1 button is enabled again each time the panel is shown.
        overPnl.transform.GetChild(1).GetComponent<Button>().enabled = true;
        if (LifeController.instance.lifeNum <= 0) {
            ShowTips();
        }
        ShowHeart();
    }

    /// <summary>
    /// 刷新道具数量UI
    /// </summary>
    /// <param name="num">道具数量</param>
    public void RewardPropNumRefresh(int num) {
        rewardPropTxt.text = num.ToString();
    }

    public void ShowScore(int nowScore, int maxScore) {
        // Red when the run ties or beats the best score, gray otherwise; the text is drawn at
        // triple scale.
        if (nowScore >= maxScore) {
            nowTxt.color = Color.red;
        }
        else {
            nowTxt.color = Color.gray;
        }
        nowTxt.transform.localScale = Vector2.one * 3;
        nowTxt.text = nowScore.ToString();
        maxTxt.text = maxScore.ToString();
    }

    public void ChangeScoreUi(int _score, int _multiple) {
        nowTxt.text = _score.ToString();
        // _multiple also sets the text scale, so 2 draws the score at twice its size.
        nowTxt.transform.localScale = Vector2.one * _multiple;
    }

    public void ShowNewbeeTip() {
        IniTalkingSdk.Instance.OnEvent("新手引导提示", null);

        practiceOjb.SetActive(true);
        tipTxt.gameObject.SetActive(true);
        ChangeOverPnlInTeachMode();
        StartCoroutine(CloseNewbeeTip());
    }

    public void RefreshTime(float time) {
        // The cast truncates: 4.9 s shows 4.
        timeTxt.text = ((int)time).ToString();
    }

    public void ShowTimer() {
        timeImg.SetActive(true);
    }

    public void DoubleTwinkle(bool b) {
        scorePnl.SetActive(b);
    }

    public void ShowPropPnl() {
        // The prop panel opens only when no Player object exists or it sits at y -1.5 or lower.
        if (GameObject.Find("Player") != null) {
            if (GameObject.Find("Player").transform.position.y > -1.5f) {
                return;
            }
        }
        propBtn.SetActive(false);
        propPnl.SetActive(true);
    }

    public void ShowAddLifePnl() {
        watchVedioAddLifePnl.SetActive(true);
    }

    public void ShowWatchVedioRbPnl() {
        watchVedioRbPnl.SetActive(true);
    }

    void ChangeOverPnlInTeachMode() {
        // The teach panel replaces overPnl for good, and nowTxt becomes that panel's child 2 Text.
        overPnl = teachModeOverPnl;
        nowTxt = overPnl.transform.GetChild(2).GetComponent<Text>();
    }

    public void RefreshNumber(int _number, bool _b) {
        numberTxt.gameObject.SetActive(_b);
        numberTxt.text = _number.ToString();
    }

    public void ShowTips() {
        if (hideMsg != null) {
            StopCoroutine(hideMsg);
        }
        tips.SetActive(true);
        hideMsg = StartCoroutine(HideMsg());
    }

    public void ShowHeart() {
        foreach (GameObject item in hearts) {
            item.SetActive(false);
        }
        // hearts needs at least lifeNum entries. Example: 3 lives shows hearts 0 to 2, and only
        // heart 2 has isIn set, so HeartMove.Go sends it to the egg.
        for (int i = 0; i < LifeController.instance.lifeNum; i++) {
            hearts[i].SetActive(true);
            hearts[i].GetComponent<HeartMove>().isIn = false;
            if (i == LifeController.instance.lifeNum - 1) {
                hearts[i].GetComponent<HeartMove>().isIn = true;
            }
        }
    }

    IEnumerator HideMsg() {
        yield return new WaitForSeconds(3);
        tips.gameObject.SetActive(false);
    }

    IEnumerator CloseNewbeeTip() {
        // Waits for the first frame with a mouse press, then hides the tip and reports the end
        // event.
        yield return new WaitUntil(() => {
            return Input.GetMouseButtonDown(0);
        });
        tipTxt.gameObject.SetActive(false);

        IniTalkingSdk.Instance.OnEvent("新手引导结束", null);
    }
}

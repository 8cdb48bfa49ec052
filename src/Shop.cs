/*
 * Runs the character shop panel: the buttons in items are shown four per page and paged by the
 * next and previous buttons or by a mouse drag longer than 100 pixels. Ownership and coins live in
 * PlayerPrefs: a key per button name set to 1 on purchase, plus Coin and LastCharacter. gms
 * receives the chosen player prefab. IniItem wires each button once in Awake. Unowned buttons
 * check coins and open a confirm panel, and confirming switches the button to selection and clicks
 * it. Owned buttons select directly. OnEnable refreshes the coin text and the lock overlays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {
    public GameObject shopPnl;
    public GameObject itemPnl;
    public GameObject buyPnl;
    public GameObject unlockPnl;
    public GameObject tips;

    public Text txtCoin;
    public List<Button> items;
    public Button nextBtn;
    public Button preBtn;

    GameModeSave gms;

    /// <summary>
    /// Index in items of the first button on the current page; it starts at 0 and only moves in
    /// steps of 4.
    /// </summary>
    int mainPageFirstNum;

    /// <summary>
    /// Mouse position at press, compared at release to detect a swipe.
    /// </summary>
    Vector2 startPos;

    void Awake() {
        buyPnl.SetActive(false);
        gms = GameObject.Find("DonotDestory").GetComponent<GameModeSave>();
        IniItem();
        nextBtn.onClick.AddListener(NextPage);
        preBtn.onClick.AddListener(PrePage);
    }

    void OnEnable() {
        tips.gameObject.SetActive(false);
        RefreshCoin();
        RefreshItemBtn();
    }

    void Update() {
        #region 点击任意地方关闭解锁面板
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began && unlockPnl.activeInHierarchy)) {
            unlockPnl.SetActive(false);
        }
        #endregion

        #region 滑动屏幕 页面变化
        if (Input.GetMouseButtonDown(0)) {
            startPos = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0)) {
            float dis = Vector2.Distance(startPos, Input.mousePosition);
            // A leftward drag (start x greater than end x) pages forward, and any other drag pages
            // back. The distance includes vertical movement. Example: press at x 500 and release
            // at 350 gives 150 > 100, so next page.
            float direction = startPos.x - Input.mousePosition.x > 0 ? 1 : -1;
            startPos = Vector2.zero;
            if (dis > 100f) {
                if (direction > 0) {
                    NextPage();
                }
                else {
                    PrePage();
                }
            }
        }
        #endregion
    }

    public void CloseShopPnl() {
        shopPnl.SetActive(false);
    }

    void IniItem() {
        // Child 0 of itemPnl starts out drawn with its selected sprite, before any saved choice
        // below is applied.
        itemPnl.transform.GetChild(0).GetComponent<Image>().sprite = itemPnl.transform.GetChild(0).GetComponent<SellItem>().spSelect;

        foreach (Button item in items) {
            // Ownership here is whether a PlayerPrefs key named after the button exists.
            if (!PlayerPrefs.HasKey(item.name)) {
                item.onClick.AddListener(() => {
                    // Too few coins: the tips coroutine is restarted so its 3 s display starts
                    // over.
                    if (PlayerPrefs.GetInt("Coin") < item.GetComponent<SellItem>().sellPrice) {
                        StopAllCoroutines();
                        StartCoroutine(ShowTips("金币不足！！"));
                        return;
                    }
                    buyPnl.SetActive(true);
                    // The confirm button's listeners are cleared each time, so confirming buys
                    // only the item clicked last.
                    buyPnl.transform.GetChild(1).GetComponent<Button>().onClick.RemoveAllListeners();
                    buyPnl.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(() => {
                        buyPnl.SetActive(false);
                        // Marks the item owned, then subtracts its price from Coin before the UI
                        // is refreshed.
                        PlayerPrefs.SetInt(item.name, 1);
                        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - item.GetComponent<SellItem>().sellPrice);

                        Dictionary<string, object> _dics = new Dictionary<string, object>();
                        _dics["数量"] = item.GetComponent<SellItem>().sellPrice;
                        IniTalkingSdk.Instance.OnEvent("游戏代币消耗", _dics);

                        RefreshCoin();
                        RefreshItemBtn();

                        StartCoroutine(UnLockEffect(item.GetComponent<SellItem>().unlockSprite));

                        //解锁后购买图片发生点点变化 点击则切换人物
                        item.onClick.RemoveAllListeners();
                        item.onClick.AddListener(() => {
                            gms.playerPrefab = gms.GetPlayerPrefab(item.name);
                            ClearImg();
                            item.GetComponent<Image>().sprite = item.GetComponent<SellItem>().spSelect;
                            IniTalkingSdk.Instance.OnEvent(item.GetComponent<SellItem>().EventName, null);
                            PlayerPrefs.SetString("LastCharacter", item.name);
                        });
                        // Invoking the new listener at once selects the character just bought.
                        item.onClick.Invoke();
                    });
                });
            }
            else {
                item.onClick.AddListener(() => {
                    gms.playerPrefab = gms.GetPlayerPrefab(item.name);
                    ClearImg();
                    item.GetComponent<Image>().sprite = item.GetComponent<SellItem>().spSelect;
                    PlayerPrefs.SetString("LastCharacter", item.name);
                });
                // On load, the owned button that matches LastCharacter is drawn selected and its
                // prefab is set. This branch's listener raises no IniTalkingSdk event, unlike the
                // listener for a bought item.
                if(PlayerPrefs.GetString("LastCharacter") == item.name) {
                    ClearImg();
                    item.GetComponent<Image>().sprite = item.GetComponent<SellItem>().spSelect;
                    gms.playerPrefab = gms.GetPlayerPrefab(PlayerPrefs.GetString("LastCharacter"));
                }
            }
        }
    }

    void RefreshItemBtn() {
        #region 刷新点击购买按钮显示的图片还有那个遮罩层

        //遮罩层的关闭 或者 开启
        foreach (Button item in items) {
            // Children 0 and 1 of each button are the lock overlays. They show unless the key
            // holds 1, and a missing key reads 0, so the item stays locked.
            item.transform.GetChild(0).gameObject.SetActive(PlayerPrefs.GetInt(item.name) != 1);
            item.transform.GetChild(1).gameObject.SetActive(PlayerPrefs.GetInt(item.name) != 1);
        }

        #endregion
    }

    /// <summary>
    /// Pads the count to 4 digits and caps the display at 9999. Example: 37 becomes "0037". A value
    /// of 0 counts as one digit and shows "0000". A negative value is not padded the same way.
    /// </summary>
    void RefreshCoin() {
        string tempstr = string.Empty;
        int coin = PlayerPrefs.GetInt("Coin");
        if (coin > 9999) {
            txtCoin.text = "9999";
            return;
        }
        // Digits are counted by repeated division: 37 becomes 3, then 0, which is two steps, so
        // two zeros are prepended.
        int count = coin == 0 ? 1 : 0;
        while (coin != 0) {
            coin = coin / 10;
            count++;
        }

        for (int i = 0; i < 4 - count; i++) {
            tempstr += "0";
        }

        txtCoin.text = tempstr + PlayerPrefs.GetInt("Coin");
    }

    void ClearImg() {
        foreach (Button item in items) {
            item.GetComponent<Image>().sprite = item.GetComponent<SellItem>().spUnSelect;
        }
    }

    public void NextPage() {
        // Refuses to move when no button lies past the current page. With 10 items the start goes
        // 0, 4, 8 (showing items 8 and 9), and then 12 ≥ 10 stops.
        if (mainPageFirstNum + 4 >= items.Count) {
            return;
        }

        mainPageFirstNum += 4;
        int count = 0;
        int now = mainPageFirstNum;
        int max = now + 3;

        foreach (Button item in items) {
            item.gameObject.SetActive(false);

            // Every button is hidden, then the consecutive indices from the page start are shown
            // again, at most four. now advances only on a match, which keeps the run contiguous.
            if (count == now && now <= max) {
                item.gameObject.SetActive(true);
                now += 1;
            }
            count++;
        }
    }

    public void PrePage() {
        // Stops at the first page; otherwise it shows the four buttons from the new start, the
        // same way NextPage does.
        if (mainPageFirstNum >= 4) {
            mainPageFirstNum -= 4;
        }
        else {
            return;
        }
        int count = 0;
        int now = mainPageFirstNum;
        int max = now + 3;
        foreach (Button item in items) {
            item.gameObject.SetActive(false);

            if (count == now && now <= max) {
                item.gameObject.SetActive(true);
                now += 1;
            }
            count++;
        }
    }

    /// <summary>
    /// Keeps the tips object visible for about 3 s of frame time.
    /// </summary>
    IEnumerator ShowTips(string _str) {
        tips.gameObject.SetActive(true);
        float time = 0;
        while (time < 3) {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        tips.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the unlock panel with the given sprite and grows child 0 from scale 1 back to its
    /// prior scale over about 1 s. Example: a prior scale of 1.5 gives an offset of 0.5, added in
    /// per-frame fractions that sum to roughly 0.5.
    /// </summary>
    IEnumerator UnLockEffect(Sprite sprite) {
        unlockPnl.SetActive(true);
        Transform trans = unlockPnl.transform.GetChild(0);
        Vector3 localScaleOff = trans.localScale - Vector3.one;
        trans.GetChild(0).GetComponent<Image>().sprite = sprite;
        trans.localScale = Vector3.one;
        for (float i = 0; i < 1; i += Time.deltaTime) {
            trans.localScale += localScaleOff * Time.deltaTime;
            yield return null;
        }
    }
}

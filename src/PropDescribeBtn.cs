/*
 * Pages through four item descriptions with left and right buttons. It shows the sprite, name and
 * text for the current index and reports each view through IniTalkingSdk. Closing the panel sets
 * timeScale to 1 and shows the tip button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropDescribeBtn : MonoBehaviour
{
    [SerializeField]
    private Sprite[] m_PropSp; //0 糖果 1 护罩 2 x2 3 炸弹

    public Image m_Image;
    public Text m_DescribeTxt,m_DescribeName;
    public GameObject leftBtn, rightBtn,tipBtn;

    /// <summary>
    /// Ranges from 0 to 3 and indexes m_PropSp, describeStrs and nameStrs together, so all three
    /// must hold their entries in the same order.
    /// </summary>
    private int index=0;

    [SerializeField]
    private AudioController ac;

    string[] describeStrs = new string[4] { "接取后可以将你变为彩色。彩色状态下的你可以通过任意颜色的像素环。", "接取后在你身上形成保护盾，可以保护你免受一次碰撞伤害。", "接取后获得双倍分数增益效果，接下来得到的分数翻倍。", "远离炸弹！它将在倒计时三秒后爆炸，一旦触碰会提前引爆。" };
    string[] nameStrs = new string[4] { "糖果", "护罩", "分数", "炸弹" };

    void Start()
    {
        rightBtn.SetActive(true);
        ChangeDescribe(index);
    }
    /// <summary>
    /// 更改道具界面的参数
    /// </summary>
    void ChangeDescribe(int _index)
    {
        Dictionary<string, object> eve = new Dictionary<string, object>();
        eve["道具类型"] = nameStrs[_index];
        IniTalkingSdk.Instance.OnEvent("道具介绍",eve);
        m_Image.sprite = m_PropSp[_index];
        m_DescribeTxt.text = describeStrs[_index];
        m_DescribeName.text = nameStrs[_index];
    }
    /// <summary>
    /// 按钮
    /// </summary>
    public void OnBtnRight()
    {
        ac.PlaySound(9);
        // Stops at 3 and hides the right button on reaching it. A press at 3 still reports the
        // same view again.
        if (index < 3)
        {
            index++;
            if (index == 3)
            {
                rightBtn.SetActive(false);
            }
        }
        if (!leftBtn.activeInHierarchy)
        {
            leftBtn.SetActive(true);
        }
        ChangeDescribe(index);
    }
    public void OnBtnLeft()
    {
        ac.PlaySound(9);
        if (index > 0)
        {
            index--;
            // Mirrors the right button: stops at 0, hides the left button there, and re-reports
            // the view on a press at 0.
            if(index==0)
            {
                leftBtn.SetActive(false);
            }
        }
        if (!rightBtn.activeInHierarchy)
        {
            rightBtn.SetActive(true);
        }
        ChangeDescribe(index);

    }

    public void CloseThisPnl()
    {
        tipBtn.SetActive(true);
        Time.timeScale = 1;
        ac.PlaySound(9);
        gameObject.SetActive(false);
    }

}

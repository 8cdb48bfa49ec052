using UnityEngine;
using UnityEngine.UI;

public class SellItem : MonoBehaviour
{
    public string Name;
    public string EventName;

    public int sellPrice;

    public Sprite spSelect;
    public Sprite spUnSelect;

    public Sprite unlockSprite;

    // Start is called before the first frame update
    void Start()
    {
        // The price is shown as "X" plus the number, for example "X100" when sellPrice is 100.
        transform.GetComponentInChildren<Text>().text = "X" + sellPrice;
    }
}

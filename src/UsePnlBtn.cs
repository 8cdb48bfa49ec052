/*
 * Each button applies one item to the Player's PlayerController. It then turns off the child
 * Rigidbody2D's simulation and hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UsePnlBtn : MonoBehaviour {

    public PlayerController pc;

    void OnEnable()
    {
        // Looked up on every enable, so a replaced Player object is picked up.
        pc = GameObject.Find("Player").GetComponent<PlayerController>();
    }
    public void UseCandy()
    {
        pc.GetSandyProp(5);
        CloseThisBtn();
    }
    public void UseShield()
    {
        pc.GetShieldProp();
        CloseThisBtn();
    }
    public void UseDouble()
    {
        pc.GetDoubleProp();
        CloseThisBtn();
    }
    public void CloseThisBtn()
    {
        pc.GetComponentInChildren<Rigidbody2D>().simulated = false;
        gameObject.SetActive(false);
    }
}

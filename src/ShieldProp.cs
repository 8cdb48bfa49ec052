/*
 * A pickup that calls the player's GetShieldProp on contact with a Player-tagged collider, then
 * destroys itself.
 */
using UnityEngine;

public class ShieldProp : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D c)
    {
        if (c.tag == "Player")
        {
            c.GetComponent<PlayerController>().GetShieldProp();
            Destroy(gameObject);
        }
    }
}

/*
 * A pickup that calls the player's GetDoubleProp on contact with a Player-tagged collider, then
 * destroys itself.
 */
using UnityEngine;

public class DoubleProp : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D c)
    {
        if (c.tag == "Player")
        {
            c.GetComponent<PlayerController>().GetDoubleProp();
            Destroy(gameObject);
        }
    }
}

/*
 * A pickup that calls the player's GetSandyProp(5) on contact with a Player-tagged collider, then
 * destroys itself.
 */
using UnityEngine;

public class SandyProp : MonoBehaviour
{
    private void OnTriggerStay2D(Collider2D c)
    {
        if (c.tag == "Player")
        {
            c.GetComponent<PlayerController>().GetSandyProp(5);
            Destroy(gameObject);
        }
    }
}

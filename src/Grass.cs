/*
 * Shows the tips object while a collider tagged Player touches this collider and hides it when
 * that contact ends.
 */
using UnityEngine;

public class Grass : MonoBehaviour {
    public GameObject tips;

    void OnCollisionExit2D(Collision2D collision) {
        if (collision.collider.tag == "Player") {
            tips.SetActive(false);
        }
    }


    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.collider.tag == "Player") {
            tips.SetActive(true);
        }
    }
}

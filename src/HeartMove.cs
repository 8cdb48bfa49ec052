/*
 * Animates one life heart: Go sends the heart marked isIn toward the egg and any other heart away
 * from it, each through a coroutine. The start position is captured once in Awake and restored on
 * every enable, and both flags are cleared on disable. When the isIn heart comes within 8 units or
 * about 1 s passes, it hides every sibling HeartMove under the same parent, then itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeartMove : MonoBehaviour {
    public Transform egg;
    public bool isIn;
    public bool isToEgg;

    Vector2 originPos = Vector2.zero;

    void Awake() {
        originPos = transform.position;
    }

    void OnEnable() {
        transform.position = originPos;
    }

    void OnDisable() {
        isIn = false;
        isToEgg = false;
    }

    public bool Go() {
        if (isIn) {
            StartCoroutine(Move());
        }
        else {
            StartCoroutine(FixedMove());
        }
        return isIn;
    }

    IEnumerator FixedMove() {
        // The direction runs from the egg to the heart, so this heart flies outward at 700 units
        // per second for about 1 s.
        Vector2 dir = (transform.position - egg.position).normalized;
        for (float time = 0; time < 1; time += Time.deltaTime) {
            transform.Translate(dir * Time.deltaTime * 700);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    IEnumerator Move() {
        Vector2 dir = (egg.position - transform.position).normalized;
        float time = 0;
        while (!isToEgg && time < 1f) {
            transform.Translate(dir * Time.deltaTime * 900);
            // Inside 8 units the heart snaps to 50 units above the egg, and isToEgg ends the loop.
            if (Vector2.Distance(transform.position, egg.position) < 8f) {
                transform.position = egg.position + Vector3.up *50;
                isToEgg = true;
            }
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        isToEgg = true;
        yield return new WaitForSeconds(0.1f);
        foreach (HeartMove item in transform.parent.GetComponentsInChildren<HeartMove>()) {
            if (item != this) item.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }
}

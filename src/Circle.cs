/*
 * A spinning ring of colored colliders. It rotates at rotSpeed degrees per second while isRot is
 * set. After 5 seconds, it removes itself from the GameController and destroys itself once the
 * player is more than 20 units above it. PlayerTtrans and Gc are set from outside, and the cleanup
 * does nothing until the player is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Circle : MonoBehaviour
{

    public float rotSpeed = 115f;
    public bool isRot = true;

    [SerializeField] private Collider2D[] colliders;


    public Collider2D[] Colliders
    {
        get { return colliders; }
    }

    private float clearCheckTime;
    private Transform playerTrans;

    public Transform PlayerTtrans
    {
        set { playerTrans = value; }
    }

    private GameController gc;
    public GameController Gc
    {
        set { gc = value; }
    }

    // Update is called once per frame
    private void Update()
    {
        if (isRot)
        {
            transform.Rotate(
            Vector3.forward * Time.deltaTime * rotSpeed);
        }

        Clear();
    }

    /// <summary>
    /// Disables every collider whose tag equals the given color and enables the rest, so only
    /// segments of the other colors collide.
    /// </summary>
    public void SetCollider2D(string color)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].tag == color)
            {
                colliders[i].enabled = false;
            }
            else
            {
                colliders[i].enabled = true;
            }
        }
    }

    void Clear()
    {
        if (playerTrans == null)
        {
            return;
        }

        clearCheckTime += Time.deltaTime;

        // The 5-second wait only delays the first height check; after that, the check runs every
        // frame.
        if(clearCheckTime > 5)
        {
            if (transform.position.y + 20 < playerTrans.position.y)
            {
                gc.RemoveCircle(this);
                Destroy(gameObject);
            }
        }
            
    }

    public void RemoveAllColliders()
    {
        foreach (var c in colliders)
        {
            c.enabled = false;
        }
    }
}

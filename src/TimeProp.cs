/*
 * A pickup that, on contact with the player, adds a random amount of time through the
 * GameController, plays sound 9 and destroys itself.
 */
using UnityEngine;

public class TimeProp : MonoBehaviour
{
    [SerializeField] private float m_Time;
    private GameController gc;

    // Start is called before the first frame update
    private void Start()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        // Random.Range with float arguments includes both ends, so the bonus is 3 to 6.1 seconds.
        m_Time = Random.Range(3f, 6.1f);
    }

    private void OnTriggerStay2D(Collider2D c)
    {
        if (c.tag == "Player")
        {
            gc.AddTime(m_Time);
            gc.PlayAudioSound(9);
            Destroy(gameObject);
        }
    }
}

using UnityEngine;

public class RewardProp : MonoBehaviour
{
    private GameController gc;

    private Animator ani;
    // Start is called before the first frame update
    private void Start()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();

        ani = transform.GetChild(0).GetComponent<Animator>();
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    /// <summary>
    /// The sprite is hidden and the collider removed at once so the reward is granted only once.
    /// Destruction waits 0.8 seconds, leaving time for the child's Ding trigger.
    /// </summary>
    private void OnTriggerStay2D(Collider2D c)
    {
        if (c.tag == "Player")
        {
            ani.SetTrigger("Ding");
            GetComponent<SpriteRenderer>().enabled = false;
            Destroy(GetComponent<Collider2D>());

            gc.GetRewrdProp(1, true);

            Destroy(gameObject, 0.8f);
        }
    }

}

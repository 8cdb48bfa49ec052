/*
 * A pickup whose color index, 0 to 3, starts random and steps to the next color during each ripple
 * of the child animator, wrapping from 3 to 0. When the player touches it, it disables its
 * collider, plays sound 9 and glides toward a point 0.7 above the player for 0.4 seconds. It then
 * passes the current color to the player's ChangeMyColor and destroys itself; if the player is
 * gone first, it only destroys itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeProp : MonoBehaviour
{
    private Animator ani;

    private Animator m_Ani;

    [SerializeField] private int arryNum;

    private float moveSpeed = 10f;
    private float absorbTime;

    private float waitTime;

    /// <summary>
    /// Ripple timer: reset to 0 when a ripple starts, advanced while below 1, and set to 1 by
    /// ChangeColor so the color changes once per ripple.
    /// </summary>
    private float colorTime;

    private bool inWaiting = true;

    private bool inAbsorbing;

    private Transform tar;
    private GameController gc;

    // Start is called before the first frame update
    private void Start()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();
        arryNum = Random.Range(0, 4);
        m_Ani = GetComponent<Animator>();

        ani = transform.GetChild(0).GetComponent<Animator>();

        m_Ani.SetInteger("ColorInt", arryNum);
    }

    // Update is called once per frame
    private void Update()
    {
        if (!inAbsorbing)
        {
            ChangeType();
        }
        else
        {
            if(tar == null)
            {
                Destroy(gameObject);
                return;
            }

            absorbTime += Time.deltaTime;

            // Lerping by deltaTime times 10 closes a fraction of the remaining gap each frame, so
            // the pickup eases toward the target.
            transform.position = Vector2.Lerp(transform.position,
                (Vector2)tar.position + new Vector2(0, 0.7f) , Time.deltaTime * moveSpeed);

            if(absorbTime > 0.4f)
            {
                tar.GetComponent<PlayerController>().ChangeMyColor(arryNum);
                Destroy(gameObject);
            }
        }
    }

    void ChangeType()
    {
        // Each time the child animator's current state completes, with normalizedTime at least 1,
        // the animator toggles between the wait and ripple states.
        if (ani.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            if (inWaiting)
            {
                ChangeRipple();
            }
            else
            {
                ChangeWait();
            }
        }

        if (colorTime >= 0 && colorTime < 1)
        {
            colorTime += Time.deltaTime;
        }

        // The color changes between 0.25 and 0.5 seconds after colorTime was reset. At 0.3,
        // ChangeColor sets colorTime to 1, which stops both this window and the increment until
        // the next ChangeRipple.
        if(colorTime >= 0.25f && colorTime <= 0.5f)
        {
            ChangeColor();
        }
    }

    void ChangeRipple()
    {
        colorTime = 0f;
        ani.SetBool("Wait", false);
        inWaiting = false;
    }

    void ChangeWait()
    {
        ani.SetBool("Wait", true);
        inWaiting = true;
    }

    void ChangeColor()
    {
        arryNum++;
        if (arryNum > 3)
        {
            arryNum = 0;
        }

        colorTime = 1f;
        m_Ani.SetInteger("ColorInt", arryNum);
    }

    /// <summary>
    /// The inAbsorbing check and the disabled collider let the pickup be absorbed only once.
    /// </summary>
    private void OnTriggerStay2D(Collider2D c)
    {
        if (c.tag == "Player" && !inAbsorbing)
        {
            GetComponent<Collider2D>().enabled = false;

            gc.PlayAudioSound(9);

            inAbsorbing = true;
            tar = c.transform;
            m_Ani.SetBool("InAbsorbing", true);

        }
    }
}

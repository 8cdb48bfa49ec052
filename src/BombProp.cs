/*
 * A bomb that arms when the player comes closer than disToCircle plus 5 units, then counts down
 * from 3.5 seconds through animator stages 3, 2 and 1 with a tick sound, and explodes at zero.
 * Coming closer than disToCircle explodes it at once and may end the player's run. Either
 * explosion sets BombInt to 0, plays sound 6, removes the bomb from the controller's bombList and
 * destroys it 0.8 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class BombProp : MonoBehaviour
{
    public Transform playerTrans;

    private float dis;
    private float circleRadious = 5f;

    public float disToCircle;

    private bool isBomb;

    /// <summary>
    /// The value 10 means not yet armed; Update sets it to 3.5 once the player is in range, which
    /// starts the countdown.
    /// </summary>
    [SerializeField] private float bombTime = 10f;
    private Animator ani;
    /// <summary>
    /// Stage shown by the animator: 4 idle, then 3, 2, 1, and 0 once exploded.
    /// </summary>
    private int bombInt = 4;

    private GameController gc;

    // Start is called before the first frame update
    private void Start()
    {
        gc = GameObject.Find("GameController").
            GetComponent<GameController>();
        
        ani = GetComponent<Animator>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Counts down only after arming. Stages fire at 2.5, 1.5, 0.5 and 0 seconds left, and the
        // bombInt guards make each fire once; for example, at 1.4 left stage 2 is set, and later
        // frames skip it because bombInt is no longer above 2.
        if (bombTime <= 3.5f)
        {
            bombTime -= Time.deltaTime;

            if (bombTime <= 0 && bombInt > 0)
            {
                gc.PlayAudioSound(6);

                bombInt = 0;
                isBomb = true;
                ani.SetInteger("BombInt", bombInt);
                Destroy(gameObject, 0.8f);
                gc.bombList.Remove(this);

                
            }
            else if(bombTime <= 0.5f && bombInt > 1)
            {
                gc.PlayAudioSound(7);
                bombInt = 1;
                ani.SetInteger("BombInt", bombInt);

            }
            else if(bombTime <= 1.5f && bombInt > 2)
            {
                gc.PlayAudioSound(7);
                bombInt = 2;
                ani.SetInteger("BombInt", bombInt);

            }
            else if(bombTime <= 2.5f && bombInt > 3)
            {
                bombInt = 3;
                gc.PlayAudioSound(7);
                ani.SetInteger("BombInt", bombInt);
            }
        }

        if(playerTrans == null)
        {
            return;
        }

        dis = Vector2.Distance(playerTrans.position, transform.position);

        // The equality with 10 lets this arm only once, since after arming bombTime stays below
        // 3.5.
        if(dis < disToCircle + circleRadious && bombTime == 10f)
        {
            bombTime = 3.5f;
        }

        // isBomb stops a contact explosion after either explosion, while the object waits 0.8
        // seconds to be destroyed.
        if (dis < disToCircle  && !isBomb)
        {
            if(bombInt != 0)
            {
                bombInt = 0;
                ani.SetInteger("BombInt", bombInt);
            }
            
            gc.PlayAudioSound(6);

            isBomb = true;
            PlayerController _pc = playerTrans.GetComponent<PlayerController>();

            Destroy(gameObject, 0.8f);
            gc.bombList.Remove(this);

            // BeBomb's result decides whether the run ends, and Invoke delays the PlayerOver call
            // by 0.35 seconds.
            if (_pc.BeBomb())
            {
                Invoke("LaterOver", 0.35f);
            }
        }
    }

    void LaterOver()
    {
        playerTrans.GetComponent<PlayerController>().
            PlayerOver(true, 0f);
    }
}

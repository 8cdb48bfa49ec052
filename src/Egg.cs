/*
 * A falling egg that accelerates down to y = -2.5, then resets the camera, stops sound 4, spawns
 * the player where it lands, clears the sky objects and destroys itself. The camera's collider is
 * disabled while the egg falls, and sound 4 starts 0.1 seconds after spawning.
 */
using UnityEngine;
using UnityEngine.UI;

public class Egg : MonoBehaviour
{
    private CameraFlw cf;
    private GameController gc;

    private float v;

    private float a;

    // Start is called before the first frame update
    private void Start()
    {
        cf = GameObject.FindWithTag("MainCamera").GetComponent<CameraFlw>();
        gc = GameObject.Find("GameController").GetComponent<GameController>();

        // Acceleration grows with the starting height above -2.5; for example, starting at y =
        // 3.26 gives a = 6 * 5.76 / 5.76 = 6.
        a = 6 * (transform.position.y + 2.5f) / 5.76f;

        Invoke("LaterPlaySound", 0.1f);
        cf.m_Collider.enabled = false;
    }

    // Update is called once per frame
    private void Update()
    {
        v += a * Time.deltaTime;

        if (transform.position.y > -2.5f)
        {
            transform.Translate(-Vector2.up * v * Time.deltaTime);
        }

        // Snaps to y = -2.5 when the next step would pass it, which also sets x to 0.
        if(transform.position.y - v * Time.deltaTime < -2.5f)
        {
            transform.position = new Vector2(0, -2.5f);
        }

        if(transform.position.y <= -2.5f)
        {
            cf.Reset();
            gc.StopAudioSound(4);
            gc.CreatePlayer(transform.position);
            gc.RemoveAllSky();
            Destroy(gameObject);
        }
    }

    void LaterPlaySound()
    {
        gc.PlayAudioSound(4);
    }
}

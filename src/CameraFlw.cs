/*
 * Smoothly moves the camera toward a tracked target on y only, keeping x at 0 and z at -10. While
 * the target is tagged Player the camera only rises, following a high-water mark. Any other target
 * is followed directly and faster. Game over stops following and starts a shake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFlw : MonoBehaviour
{
    private Transform playerTrans;
    private float smothing = 3f;
    private float yoff = 5f;

    private Vector3 originalPos;

    private bool gameOver;
    /// <summary>
    /// Highest camera y reached so far. It starts at 10 and is reset to 10 when a Player-tagged
    /// target is set.
    /// </summary>
    private float yMin;

    public Collider2D m_Collider;

    public bool m_GameOver
    {
        set
        {
            gameOver = value;
        }
    }

    void Start()
    {
        originalPos = transform.position;
        yMin = 10;
        playerTrans = GameObject.FindWithTag("Player").transform;
    }
    void LateUpdate()
    {
        if (gameOver)
            return;
        if (playerTrans.tag == "Player")
        {
            
            // For example, a player at y 8 gives 13, which is above 10, so yMin becomes 13.
            // Dropping back to y 6 gives 11, and yMin stays 13.
            if(playerTrans.position.y+yoff>yMin)
            {
                yMin = playerTrans.position.y + yoff;
            }          
            Follow();
        }
        else
        {
            // This Clamp yields the larger of the target's y and 10. The lerp factor is ten times
            // the Player follow rate.
            transform.position = Vector3.Lerp(this.transform.position, new Vector3(0, Mathf.Clamp(playerTrans.position.y, 10, playerTrans.position.y), -10), 10 * smothing * Time.deltaTime);
        }
    }

    void Follow()
    {
        transform.position = Vector3.Lerp(this.transform.position, new Vector3(0,yMin, -10), smothing * Time.deltaTime);
    }


	public void Gameover()
    {
		gameOver = true;
		StartCoroutine (Shaking (0.8f));
    }

    //设置位置
    public void SetTrans(Transform trans)
    {
        playerTrans = trans;
        if(trans.tag=="Player")
        {
            yMin = 10;
        }

    }

    //重置位置
    public void Reset()
    {
        transform.position = originalPos;
        m_Collider.enabled = true;
    }
    //晃动
    public void Shake()
    {
        StartCoroutine(Shaking(0.8f));
    }
    //短晃动
    public void ShortShake()
    {
        StartCoroutine(Shaking(0.4f));
    }

    IEnumerator Shaking(float times)
    {

        float time = 0;
        while(true)
        {
            time += Time.deltaTime;
            if (time >= times)
                break;
            Vector3 previousPos = this.transform.position;
            // Each frame adds a random offset of up to 0.1 units to the current position until the
            // duration passes.
            Vector2 v = Random.insideUnitCircle * 0.1f;
            this.transform.position = previousPos + new Vector3(v.x, v.y, 0);
            yield return null;
        }
    }
}

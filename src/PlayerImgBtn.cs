/*
 * On each click, swaps the image to a random sprite different from the current one, then plays a
 * sound chosen by which sprite was picked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerImgBtn : MonoBehaviour
{
    [SerializeField]
    private Sprite[] images;

    [SerializeField]
    private AudioController ac;

	private Image m_Image;

	private int clickTimes;


    void Start()
    {
        m_Image = GetComponent<Image>();
    }

    //随机换一个图片
    public void RandomImage()
    {
		Sprite old = m_Image.sprite;
		Sprite now;
		do {
			// Needs at least two distinct sprites or this loop never ends, and index 5 must exist
			// for the check below.
			now = images [UnityEngine.Random.Range (0, images.Length)];
		} while(now==old);
		
        m_Image.sprite = now;

		if (now == images [5]) {
			ac.PlaySound (0);
		} else {
			ac.StopAudioSound (0);
			ac.PlaySound (1);
		}
		clickTimes++;
    }

    public void SendLogEvent()
    {
        if (clickTimes == 0)
            return;
    }
}

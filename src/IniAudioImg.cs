/*
 * Sets the attached Image to the off sprite when IsPlayAudio is -1, otherwise on; a missing key
 * reads 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class IniAudioImg : MonoBehaviour {

    public Sprite on;
    public Sprite off;

    void Start () {
        Image img = GetComponent<Image>();
        if(PlayerPrefs.GetInt("IsPlayAudio") == -1) {
            img.sprite = off;
        }
        else
        {
            img.sprite = on;
        }
    }
    
}

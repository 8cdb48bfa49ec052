/*
 * Fades the logo in and out over 3.5 s while the next scene loads in the background, then lets
 * that scene activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Logo : MonoBehaviour {

    [SerializeField]
    Image logo;

    float twinkleTime = 3.5f;
    float onTime = 2f;
    float offTime = 3f;

    private void Start()
    {
        logo.transform.parent.gameObject.SetActive(true);
        StartCoroutine(LogoTwinkle());
        IniTalkingSdk.Instance.OnEvent("进入游戏",null);

    }

    IEnumerator LogoTwinkle()
    {
        // Build index 1 once the FirstPlay key exists, which Teach mode sets; otherwise 2.
        int sceneNum = PlayerPrefs.HasKey("FirstPlay") ? 1 : 2;
       AsyncOperation async= SceneManager.LoadSceneAsync(sceneNum);
       // Loading goes on, but activation waits for the fade to end.
       async.allowSceneActivation=false;

        for (float i = 0; i < twinkleTime; i += Time.deltaTime)
        {
            if (i <= onTime)
            {
                // Alpha rises from 0 to 1 over the first 2 s.
                logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, i / onTime);
            }
            if (i >= offTime)
            {
                // From 3 s alpha falls at 2 per second, reaching 0 at 3.5 s.
                logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, 1 - (i - offTime) * 2);
            }
            yield return new WaitForEndOfFrame();
        }
        logo.gameObject.SetActive(false);
        if (!PlayerPrefs.HasKey("FirstPlay"))
        {
            // On a first run, Teach mode is chosen on the persistent holder before the scene
            // activates.
            GameObject.Find("DonotDestory").GetComponent<GameModeSave>().nowGameMode = GameMode.Teach;
        }

        async.allowSceneActivation = true;
    }
}

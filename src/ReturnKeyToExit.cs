/*
 * Quits on Escape (the Android back key) and applies the global mute flag to one audio source.
 */
using UnityEngine;

public class ReturnKeyToExit : MonoBehaviour {

	public AudioSource audioSource;

	void Start () {
		audioSource.enabled = AudioController.isPlayAudio;
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}

/*
 * Plays and stops indexed AudioSource clips on request. A static flag mutes every PlaySound call,
 * and a game-over flag blocks clips 0 to 2 while it is set.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

	[SerializeField]
	private AudioSource[] audioSources;

    private bool gameOver;
    public static bool isPlayAudio=true;

	/// <summary>
	/// The game-over check runs before the mute check. clipNum must index into audioSources, or the
	/// array access throws.
	/// </summary>
	public void PlaySound(int clipNum)
	{
        if (gameOver)
        {
            if (clipNum == 0 || clipNum == 1 || clipNum == 2)
                return;
        }
        if (!isPlayAudio)
            return;
		audioSources [clipNum].Play ();
	}

	public void StopAudioSound(int clipNum)
	{
        if (gameOver && clipNum == 0 || clipNum == 1 || clipNum == 2)
        {
            return;
        }
		audioSources [clipNum].Stop ();
	}

    public AudioSource GetAudioSource(int num)
    {
        return audioSources[num]; 
    }

    public void GameOver()
    {
        gameOver = true;
    }
    public void GameContinue()
    {
        gameOver = false;
    }
}

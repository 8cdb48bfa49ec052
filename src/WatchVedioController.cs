using System;
using UnityEngine;

/// <summary>
/// Handlers of the revive and add-score panels. GameController registers the hooks; watching the
/// video calls the panel's reward hook, giving up calls overAction, and each closes its panel.
/// </summary>
public class WatchVedioController : MonoBehaviour {
    public static Action reboronAction;
    public static Action overAction;
    public static Action addScoreAction;

    public void WatchReborn()
    {
        WatchVideo(reboronAction);
    }

    public void WatchAddScore()
    {
        WatchVideo(addScoreAction);
    }

    public void GiveUp()
    {
        gameObject.SetActive(false);
        overAction();
    }

    void WatchVideo(Action reward)
    {
        VideoAd.Show(() =>
        {
            gameObject.SetActive(false);
            reward();
        });
    }
}

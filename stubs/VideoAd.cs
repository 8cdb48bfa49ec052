// Stand-in for the rewarded video ad service (not available here): it reports the video as watched.
using System;
using UnityEngine;

public static class VideoAd {
    public static void Show(Action onWatched) {
        Debug.Log("[video ad] watched");
        onWatched();
    }
}

// Stand-in for the maker's MoPub rewarded-video bridge: no ad is shown. A requested video counts
// as watched to its end on the next frame: the game pauses itself (Time.timeScale = 0) while a
// video plays, so the communicator sets the time scale back to 1 and then calls the callback.
using System;
using UnityEngine;

public class MopubCommunicator : MySingleton<MopubCommunicator> {
    public static int VideosLoaded, VideosShown, VideosWatched;

    static MopubCommunicator() { Engine.Resetting += () => VideosLoaded = VideosShown = VideosWatched = 0; }

    public void loadVideo() => VideosLoaded++;

    /// <summary>The callback is the game's own delegate type (MopubCallback) or a plain lambda.</summary>
    public void showVideo(Delegate callback) {
        VideosShown++;
        NextFrame.Add(() => {
            Time.timeScale = 1f;
            VideosWatched++;
            if (callback == null) return;
            var parameters = callback.GetType().GetMethod("Invoke").GetParameters();
            // A result callback (one bool) is told the video was watched.
            callback.DynamicInvoke(parameters.Length == 1 && parameters[0].ParameterType == typeof(bool) ? new object[] { true } : null);
        });
    }
}

// Stand-in for the Supersonic rewarded-video SDK (Supersonic, SupersonicEvents), an ad service:
// not rebuilt. After init a video is available; a shown video raises rewarded and closed a few
// frames later, counted in unscaled frames.
using System;
using UnityEngine;

public class SupersonicPlacement { }

public class SupersonicError
{
    public int getCode() => 0;
    public string getDescription() => "";
}

public static class SupersonicEvents
{
    public static event Action onRewardedVideoInitSuccessEvent;
#pragma warning disable CS0067 // a failed init never happens here
    public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
#pragma warning restore CS0067
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<bool> onVideoAvailabilityChangedEvent;
    public static event Action onVideoStartEvent;
    public static event Action onVideoEndEvent;

    internal static void InitSucceeded() { onRewardedVideoInitSuccessEvent?.Invoke(); onVideoAvailabilityChangedEvent?.Invoke(true); }
    internal static void Opened() { onRewardedVideoAdOpenedEvent?.Invoke(); onVideoStartEvent?.Invoke(); }
    internal static void Finished()
    {
        onVideoEndEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(new SupersonicPlacement());
        onRewardedVideoAdClosedEvent?.Invoke();
    }
}

public class Supersonic
{
    const int VideoFrames = 30;
    public static Supersonic Agent { get; } = new Supersonic();
    bool available;
    int framesLeft;

    public void start() { }
    public void onPause() { }
    public void onResume() { }

    /// <summary>
    /// appKey and userId are ignored. Init succeeds at once and raises its events before this call
    /// returns, whereas the SDK initialises asynchronously.
    /// </summary>
    public void initRewardedVideo(string appKey, string userId)
    {
        available = true;
        SupersonicEvents.InitSucceeded();
    }

    public bool isRewardedVideoAvailable() => available;

    public void showRewardedVideo()
    {
        if (!available || framesLeft > 0) return;
        Console.WriteLine("[ads] rewarded video shown");
        SupersonicEvents.Opened();
        framesLeft = VideoFrames;
        Engine.frameHooks.Add(Tick);
    }

    void Tick()
    {
        if (--framesLeft > 0) return;
        Engine.frameHooks.Remove(Tick);
        Console.WriteLine("[ads] rewarded video finished");
        SupersonicEvents.Finished();
    }
}

// Stand-in for the Fyber ad SDK (FyberPlugin): no network. A request reports its ad available on the
// next frame; starting an ad reports started, then finished with CLOSE_FINISHED on the frames after,
// or CLOSE_ABORTED when the device's back key (Escape) is down while it shows.
// Each SDK action prints one line. Called members only.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FyberPlugin
{
    public enum AdFormat { INTERSTITIAL, REWARDED_VIDEO }
    public enum AdStatus { OK }
    public enum AnalysisError { }

    public static class FyberLogger
    {
        public static void EnableLogging(bool enable) { }
    }

    public class Fyber
    {
        string appId;

        public static Fyber With(string appId) => new Fyber { appId = appId };
        public Fyber WithSecurityToken(string securityToken) => this;
        public void Start() { Debug.Log("Fyber: started for app " + appId); }

        // Runs SDK callbacks on later frames, at most one queued action per frame.
        static readonly Queue<Action> queue = new Queue<Action>();
        static Fyber() { PlayerLoop.BeforeUpdate += () => { if (queue.Count > 0) queue.Dequeue()(); }; }
        internal static void Later(Action a) { queue.Enqueue(a); }

        internal static string Name(AdFormat f) => f == AdFormat.INTERSTITIAL ? "interstitial" : "rewarded video";

        internal static void Request(AdFormat f)
        {
            Debug.Log("Fyber: " + Name(f) + " requested");
            Later(() =>
            {
                Debug.Log("Fyber: " + Name(f) + " available");
                FyberCallback.AdAvailable?.Invoke(new Ad(f));
            });
        }
    }

    public class InterstitialRequester
    {
        public static InterstitialRequester Create() => new InterstitialRequester();
        public void Request() { Fyber.Request(AdFormat.INTERSTITIAL); }
    }

    public class RewardedVideoRequester
    {
        public static RewardedVideoRequester Create() => new RewardedVideoRequester();
        public RewardedVideoRequester NotifyUserOnCompletion(bool notify) => this;
        public void Request() { Fyber.Request(AdFormat.REWARDED_VIDEO); }
    }

    public class Ad
    {
        public AdFormat AdFormat { get; }
        internal Ad(AdFormat f) { AdFormat = f; }

        public void Start()
        {
            var f = AdFormat;
            Debug.Log("Fyber: " + Fyber.Name(f) + " shown");
            Fyber.Later(() => { Debug.Log("Fyber: " + Fyber.Name(f) + " started"); FyberCallback.AdStarted?.Invoke(this); });
            Fyber.Later(() =>
            {
                string message = Input.GetKeyDown(KeyCode.Escape) ? "CLOSE_ABORTED" : "CLOSE_FINISHED";
                Debug.Log("Fyber: " + Fyber.Name(f) + " finished " + message);
                FyberCallback.AdFinished?.Invoke(new AdResult { AdFormat = f, Status = AdStatus.OK, Message = message });
            });
        }

        public override string ToString() => "Ad(" + AdFormat + ")";
    }

    public class AdResult
    {
        public AdFormat AdFormat { get; internal set; }
        public AdStatus Status { get; internal set; }
        public string Message { get; internal set; }
    }

    public class RequestError
    {
        public string Description { get; internal set; }
    }

    public class MediationBundleInfo
    {
        public string Name { get; internal set; }
        public string Version { get; internal set; }
        public string BundleError { get; internal set; }
    }

    public class IntegrationReport
    {
        public string SdkVersion { get; internal set; }
        public MediationBundleInfo[] StartedBundles { get; internal set; } = new MediationBundleInfo[0];
        public MediationBundleInfo[] UnstartedBundles { get; internal set; } = new MediationBundleInfo[0];
    }

    // The SDK's events. Request failures, native errors and integration analysis never happen here.
    public static class FyberCallback
    {
        public static Action<Ad> AdAvailable;
        public static Action<AdFormat> AdNotAvailable;
        public static Action<RequestError> RequestFail;
        public static Action<string> NativeError;
        public static Action<IntegrationReport> AnalysisSucceeded;
        public static Action<AnalysisError?> AnalysisFailed;
        public static Action<Ad> AdStarted;
        public static Action<AdResult> AdFinished;
    }
}

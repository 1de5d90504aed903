// Stand-in for the Android Java side of the platform SDK (com.unity3d.player.UnityPlayer and its activity): ads and
// notifications only record their state, a purchase never succeeds (billing answers unpaid), getTime answers the
// current time back to the UnityHandler object through UnitySendMessage, checkPermission answers granted unless
// permissionDenied is set, and the rest logs a line.
using System;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static readonly Activity currentActivity = new Activity();

        /// <summary>A native message to a game object, delivered on the main thread as the engine does.</summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnityEngineInternal.World.QueueOnMainThread(() =>
            {
                var go = GameObject.Find(gameObjectName);
                if (go == null) Debug.LogWarning("UnitySendMessage: no object " + gameObjectName);
                else go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
            });
        }
    }

    public class Activity
    {
        public bool adsShowing, exitAdsShowing, featureviewShowing, adFree, permissionDenied;
        public int featureviewRect = -1;

        static void Log(string what) { Debug.Log("Android: " + what); }

        public bool isFullScreenSmallIsReady() { return false; }
        public bool isFullScreenSmallIsShowing() { return exitAdsShowing; }
        public bool isFullScreenShowing() { return adsShowing; }
        public void showExitAds() { exitAdsShowing = !adFree; }
        public void hideExitAds() { exitAdsShowing = false; }
        public void showAds() { adsShowing = !adFree; }
        public void hideAds() { adsShowing = false; }
        public void showFeatureview() { featureviewShowing = !adFree; }
        public void showFeatureviewRect(int type) { featureviewShowing = !adFree; featureviewRect = type; }
        public void hideFeatureview() { featureviewShowing = false; }
        public void setAdFree(bool free) { adFree = free; }
        public void purchase(int id) { Log("purchase " + id + ": not paid"); }
        public bool isNetworkOk() { return true; }
        public string getUuid() { return Environment.MachineName; }
        public string getStorageRoot() { return Application.persistentDataPath; }
        public int getAndroidVersion() { return Environment.OSVersion.Version.Major; }
        public void rate(string packageName) { Log("rate " + packageName); }
        public void moreGames() { Log("more games"); }
        public void clearNotification() { Log("notifications cleared"); }
        public void showQuests() { Log("quests"); }
        public void updateQuest(string eventId, int incr) { Log("quest " + eventId + " +" + incr); }
        public bool checkPermission() { return !permissionDenied; }

        public void getTime()
        {
            UnityPlayer.UnitySendMessage("UnityHandler", "GetServerTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
        }
    }
}

// Stand-in for the Appodeal ads plug-in, written for this project: no network. cache(type) loads an
// ad of that type unless noFill says the network has none; show() of a loaded rewarded video calls
// the listener's shown, finished and closed, and unloads it.
using System.Collections.Generic;
using UnityEngine;

namespace AppodealAds.Unity.Common {
    public interface IRewardedVideoAdListener {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }
}

namespace AppodealAds.Unity.Api {
    using AppodealAds.Unity.Common;

    public static class Appodeal {
        public const int BANNER = 8;
        public const int REWARDED_VIDEO = 128;

        /// <summary>
        /// Stand-in switch: true when the ad network has no ad to give.
        /// </summary>
        public static bool noFill;

        static readonly HashSet<int> loaded = new HashSet<int>();
        static readonly HashSet<int> initialized = new HashSet<int>();
        static IRewardedVideoAdListener rewardedListener;

        public static void initialize(string appKey, int adTypes) {
            initialized.Add(adTypes);
        }

        public static void setLogging(bool logging) {
        }

        public static void confirm(int adTypes) {
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) {
            rewardedListener = listener;
        }

        public static void cache(int adTypes) {
            if (noFill || !initialized.Contains(adTypes)) {
                loaded.Remove(adTypes);
                if (adTypes == REWARDED_VIDEO && rewardedListener != null) rewardedListener.onRewardedVideoFailedToLoad();
                return;
            }
            loaded.Add(adTypes);
            if (adTypes == REWARDED_VIDEO && rewardedListener != null) rewardedListener.onRewardedVideoLoaded();
        }

        public static bool isLoaded(int adTypes) {
            return loaded.Contains(adTypes);
        }

        public static bool show(int adTypes) {
            if (adTypes == BANNER && initialized.Contains(BANNER)) {
                Debug.Log("Appodeal: banner shown");
                return true;
            }
            if (!loaded.Remove(adTypes)) return false;
            Debug.Log("Appodeal: ad " + adTypes + " shown");
            if (adTypes == REWARDED_VIDEO && rewardedListener != null) {
                rewardedListener.onRewardedVideoShown();
                rewardedListener.onRewardedVideoFinished(1, "reward");
                rewardedListener.onRewardedVideoClosed();
            }
            return true;
        }
    }

    /// <summary>
    /// Targeting settings; the stand-in has no ad network to send them to.
    /// </summary>
    public class UserSettings {
        public enum Gender { FEMALE }
        public enum Occupation { OTHER }
        public enum Relation { SINGLE }
        public enum Smoking { POSITIVE }
        public enum Alcohol { POSITIVE }

        public UserSettings setGender(Gender value) { return this; }
        public UserSettings setOccupation(Occupation value) { return this; }
        public UserSettings setRelation(Relation value) { return this; }
        public UserSettings setSmoking(Smoking value) { return this; }
        public UserSettings setAlcohol(Alcohol value) { return this; }
        public UserSettings setInterests(string value) { return this; }
    }
}

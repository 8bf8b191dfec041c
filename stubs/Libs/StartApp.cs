// Stand-in for the StartApp ad SDK: no network; each call prints one line and ads count as loaded.
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void init() { Debug.Log("StartApp: initialized"); }
        public static void loadAd() { Debug.Log("StartApp: ad loaded"); }
    }
}

// Stand-in for the ad network: there is never an ad to show, so none is watched and nothing is rewarded.
using UnityEngine;

namespace Services
{
    public static class Ads
    {
        // Shows an interstitial or a rewarded ad: true only when one was watched to its end.
        public static bool Show(bool rewarded)
        {
            Debug.Log("Ads: no " + (rewarded ? "rewarded " : "") + "ad to show");
            return false;
        }
    }
}

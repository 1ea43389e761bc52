// Stand-in for the AdMob interstitial plug-in component, written for this project: it logs what it
// is asked and shows only a prepared interstitial.
using UnityEngine;

public class AdmobVNTIS_Interstitial : MonoBehaviour {
    bool prepared;

    public void prepareInterstitial() {
        prepared = true;
        Debug.Log("Interstitial prepared");
    }

    public void showInterstitial() {
        Debug.Log(prepared ? "Interstitial shown" : "Interstitial not ready");
        prepared = false;
    }
}

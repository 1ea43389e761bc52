using UnityEngine;
using System.Collections;

public class OnPlayerCoinsX2 : MonoBehaviour {

    /// <summary>
    /// Static so pickups can extend the countdown without finding the component.
    /// </summary>
    public static float time;

	// Use this for initialization
	void Start () 
    {
        if(PlayerPrefs.GetInt("CoinsX2") == 0)
        {
            PlayerPrefs.SetInt("CoinsX2", 8);
        }

        time = PlayerPrefs.GetInt("CoinsX2");
        StartCoroutine(Do());
	}

    IEnumerator Do()
    {
        while (time > 0)
        {
            yield return new WaitForEndOfFrame();
            time -= Time.deltaTime;
        }

        // Resets to 1 rather than stepping down once.
        StaticParams.coinsMultiplyer = 1; 
        // Removed, so the next pickup adds a fresh timer.
        Destroy(GetComponent<OnPlayerCoinsX2>());
    }
}

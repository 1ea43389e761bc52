using UnityEngine;
using System.Collections;

public class OnPlayerScoreX2 : MonoBehaviour 
{
    /// <summary>
    /// Static so a repeated pickup can extend the countdown directly.
    /// </summary>
    public static float time;

	// Use this for initialization
	void Start () 
    {
        // A missing key reads 0, so the duration defaults to 8 seconds.
        if(PlayerPrefs.GetInt("ScoreX2") == 0)
        {
            PlayerPrefs.SetInt("ScoreX2", 8);
        }

        time = PlayerPrefs.GetInt("ScoreX2");
        StartCoroutine(Do());
	}

    IEnumerator Do()
    {
        while (time > 0)
        {
            yield return new WaitForEndOfFrame();
            time -= Time.deltaTime;
        }

        StaticParams.scoreMultiplyer = 1;
        // Removed, so the next pickup adds a fresh timer.
        Destroy(GetComponent<OnPlayerScoreX2>());
    }
}

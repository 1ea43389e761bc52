/*
 * Score-doubling bonus. Each pickup raises scoreMultiplyer by one. The first pickup adds
 * OnPlayerScoreX2, which counts down and resets the multiplier to 1 when it ends. Later pickups
 * add another "ScoreX2" seconds to its static timer.
 */
using UnityEngine;

public class OnBonusScoreX2 : MonoBehaviour {

    public GameObject goEffect;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            Destroy(Instantiate(goEffect, new Vector3(coll.transform.position.x, coll.transform.position.y + 1, coll.transform.position.z), Quaternion.identity) as GameObject, 2f);
            SoundEffectsController.Play_ByType(AuType.score);

            if (!StaticParams.player.GetComponent<OnPlayerScoreX2>())
            {
                StaticParams.player.AddComponent<OnPlayerScoreX2>();
                StaticParams.scoreMultiplyer++; 
            }
            else
            {
                OnPlayerScoreX2.time += PlayerPrefs.GetInt("ScoreX2");
                StaticParams.scoreMultiplyer++; 
            }
            Destroy(gameObject);
        }
    }
}

/*
 * Coin-doubling bonus. Each pickup raises coinsMultiplyer by one, for example from 2 to 3. The
 * first pickup adds OnPlayerCoinsX2, which runs the timer and resets the multiplier to 1 when it
 * ends. Later pickups only add another "CoinsX2" seconds to its static timer.
 */
using UnityEngine;

public class OnBonusCoinsX2 : MonoBehaviour {

    public GameObject goEffect;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            Destroy(Instantiate(goEffect, new Vector3(coll.transform.position.x, coll.transform.position.y + 1, coll.transform.position.z), Quaternion.identity) as GameObject, 2f);
            SoundEffectsController.Play_ByType(AuType.score);

            if (!StaticParams.player.GetComponent<OnPlayerCoinsX2>())
            {
                StaticParams.player.AddComponent<OnPlayerCoinsX2>();
                StaticParams.coinsMultiplyer++;
            }
            else
            {
                OnPlayerCoinsX2.time += PlayerPrefs.GetInt("CoinsX2");
                StaticParams.coinsMultiplyer++;
            }
            Destroy(gameObject);
        }
    }
}

/*
 * Shield bonus. The first pickup adds OnPlayerShield to the player, and later pickups extend its
 * time by the stored "shield" seconds.
 */
using UnityEngine;

public class OnBonusShield : MonoBehaviour {

    public GameObject goEffectSource;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            SoundEffectsController.Play_ByType(AuType.shield);
            if (!StaticParams.player.GetComponent<OnPlayerShield>())
            {
                StaticParams.player.AddComponent<OnPlayerShield>();
                // The new component's Start runs after this method returns, so the effect prefab
                // is assigned in time for Start to spawn it.
                StaticParams.player.GetComponent<OnPlayerShield>().goEffectSource = goEffectSource;
            }
            else
            {
                StaticParams.player.GetComponent<OnPlayerShield>().time += PlayerPrefs.GetInt("shield");
            }
            Destroy(gameObject);
        }
    }
}

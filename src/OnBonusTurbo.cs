/*
 * Turbo bonus. The first pickup adds OnPlayerTurbo and hands it the front effect prefab. Later
 * pickups add "turbo" seconds to the running turbo.
 */
using UnityEngine;

public class OnBonusTurbo : MonoBehaviour {

    public GameObject goSourceEffectTurboFront;

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            SoundEffectsController.Play_ByType(AuType.getitem);
            if (!StaticParams.player.GetComponent<OnPlayerTurbo>())
            {
                StaticParams.player.AddComponent<OnPlayerTurbo>();
                StaticParams.player.GetComponent<OnPlayerTurbo>().goSourceEffectTurboFront = goSourceEffectTurboFront;
            }
            else
            {
                StaticParams.player.GetComponent<OnPlayerTurbo>().time += PlayerPrefs.GetInt("turbo");
            }
            Destroy(gameObject);
        }
    }
}

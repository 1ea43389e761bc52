/*
 * Magnet bonus. On contact with the player it plays a sound. Without a magnet, it creates the
 * MagnetOnPlayer object on the player. With one, it adds the stored duration to the shared timer
 * instead.
 */
using UnityEngine;

public class OnBonusMagnet : MonoBehaviour 
{

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            SoundEffectsController.Play_ByType(AuType.magnet);
            if (!MagnetController.playerHaveMagnet)
            {
                GameObject go = Resources.Load<GameObject>("MagnetOnPlayer");
                GameObject goEffect = Instantiate(go, StaticParams.player.transform.position, Quaternion.identity) as GameObject;
                // Instantiate adds "(Clone)" to the name, so the prefab's name is restored.
                goEffect.name = go.name;
                goEffect.transform.parent = StaticParams.player.transform;
                MagnetController.isMagnetActive = true;
            }
            else
            {
                // Setting this again lets a running StopMagnet see the new pickup and keep the
                // magnet.
                MagnetController.isMagnetActive = true;
                MagnetController.magnetTimer += PlayerPrefs.GetInt("magnet");
            }

            Destroy(gameObject);
        }
    }
}

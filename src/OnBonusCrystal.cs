/*
 * Collectible crystal. When a collider tagged Player enters its trigger, it plays the coin sound
 * and spawns an effect one unit above the player, removed after 2 seconds. It then adds one to the
 * CountCrystals preference, updates Task_Crystals, and destroys itself.
 */
using UnityEngine;

public class OnBonusCrystal : MonoBehaviour {

    public GameObject goEffect;

    public Vector3 defaultPosition = Vector3.zero;
    // Use this for initialization
    void Start() {

        // A zero vector counts as unset here, so only a non-zero inspector value survives.
        if (defaultPosition == Vector3.zero) {
            this.defaultPosition = this.transform.localPosition;
        }
    }

    void OnTriggerEnter(Collider coll) {
        if (coll.tag == "Player") {
            SoundEffectsController.Play_ByType(AuType.coin);
            Destroy(Instantiate(goEffect, new Vector3(coll.transform.position.x, coll.transform.position.y + 1, coll.transform.position.z), Quaternion.identity), 2);
            PlayerPrefs.SetInt("CountCrystals", PlayerPrefs.GetInt("CountCrystals") + 1);
            Task_Crystals.instance.SaveDay(Task_Crystals.instance.taskName);
            Task_Crystals.instance.AddQueueCrystalFound();
            Destroy(this.gameObject);
        }
    }
}

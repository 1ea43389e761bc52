/*
 * A bomb bonus clears obstacles around the player. On contact with the player it plays a sound,
 * enables its SphereCollider, and destroys itself 0.1 s later. In that short window each obstacle
 * the sphere touches gets a 2-second effect and is handed to the Track recorded from the last
 * Terrain contact. When inMenu is set, all contacts are ignored.
 */
using UnityEngine;

public class OnBonusBomb : MonoBehaviour {

    public GameObject effectChildren;
    private Track currentTrack;

    public bool inMenu;

	// Use this for initialization
	void Start () {
       
        // Unity sends trigger messages only if one side has a Rigidbody; kinematic without gravity
        // keeps the bomb in place.
        gameObject.AddComponent<Rigidbody>();
        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().isKinematic = true;
	}

    void OnTriggerEnter(Collider coll)
    {
        if(!inMenu)
        {
            if (coll.tag == "Player")
            {
                SoundEffectsController.Play_ByType(AuType.bomb);
                GetComponent<SphereCollider>().enabled = true;
                Destroy(gameObject, 0.1f);
            }
            else if (coll.tag == "Obstacle")
            {
                GameObject go = Instantiate(effectChildren, coll.gameObject.transform.position, Quaternion.identity) as GameObject;
                Destroy(go, 2f);

                if (currentTrack)
                {
                    currentTrack.AddToHidden(coll.gameObject);
                }
            }
            else if (coll.tag == "Terrain")
            {
                // Terrain pieces are children of a Track, so the parent supplies the track used to
                // hide obstacles.
                currentTrack = coll.gameObject.transform.parent.GetComponent<Track>();
            }
        }
    }
}

/*
 * While present, hides each obstacle it touches through that obstacle's OnBonusGlobal. Start loads
 * a pickup effect into a static field once.
 */
using UnityEngine;

public class OnPlayerAlive : MonoBehaviour {

    public static GameObject effect;


	// Use this for initialization
	void Start () 
    {
        if(!effect)
        {
            effect = Resources.Load("RoadElements/3D_PickItem") as GameObject;
        }
	}

    void OnTriggerEnter(Collider coll)
    {
        if(coll.tag == "Obstacle")
        {
            // The obstacle must carry OnBonusGlobal.
            coll.GetComponent<OnBonusGlobal>().AddToHidden();
        }
    }
}

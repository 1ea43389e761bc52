/*
 * A coin that pays on contact with the player. It plays a sound, adds coinsMultiplyer to the saved
 * "money", and shows a pickup effect 1 unit above the player for 2 s. It then hides itself through
 * OnBonusGlobal instead of being destroyed. For example, with a multiplier of 2, money goes from
 * 10 to 12.
 */
using UnityEngine;

public class OnBonusCoin : MonoBehaviour {

    public GameObject goEffect;
    public Vector3 defaultPosition = Vector3.zero;
	// Use this for initialization
	void Start () 
    {
        goEffect = Resources.Load<GameObject>("RoadElements/3D_PickItem_02");

        #region Determine bonus default position.
        // Zero counts as unset, so a position set beforehand is kept.
        if (defaultPosition == Vector3.zero)
        {
            this.defaultPosition = this.transform.localPosition;
        }
        #endregion
	}

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            SoundEffectsController.Play_ByType(AuType.coin);
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + (1 * StaticParams.coinsMultiplyer));
            Destroy(Instantiate(goEffect, new Vector3(coll.transform.position.x, coll.transform.position.y + 1, coll.transform.position.z), Quaternion.identity) as GameObject, 2f);
            GetComponent<OnBonusGlobal>().AddToHidden();
        }
    }
}

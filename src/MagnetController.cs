/*
 * Pulls coins and bonuses toward the player for as long as a magnet lasts, and is placed on the
 * magnet object that OnBonusMagnet parents to the player. The static playerHaveMagnet,
 * isMagnetActive and magnetTimer are shared with OnBonusMagnet, which extends the timer on later
 * pickups. Each frame Update counts the timer down, moves caught items toward the player, and
 * drops destroyed or hidden ones. StopMagnet ends the effect when the timer runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagnetController : MonoBehaviour {
    public List<GameObject> list_Bonuses = new List<GameObject>();
    public static bool playerHaveMagnet = false;

    public static bool isMagnetActive;
    public static float magnetTimer;
    Transform targetPlayer;
    
	// Use this for initialization
	void Start () {
        // GetInt returns 0 for a missing key, so the first run stores a duration of 8 seconds.
        if(PlayerPrefs.GetInt("magnet") == 0)
        {
            PlayerPrefs.SetInt("magnet", 8);
        }
        magnetTimer += PlayerPrefs.GetInt("magnet");
        targetPlayer = StaticParams.player.transform;
        playerHaveMagnet = true;
	}

	// Update is called once per frame
	void Update () {

        // The countdown pauses once the game is over.
        if (playerHaveMagnet && !StaticParams.isGameOver)
        {
            magnetTimer -= Time.deltaTime;
            if (magnetTimer < 0)
            {
                StartCoroutine(StopMagnet());
            }
        }

        foreach (var obj in list_Bonuses)
        {
            if(obj)
            {
                // Moves the item 14 units per second and never overshoots; at 60 fps that is about
                // 0.23 units per frame.
                obj.transform.position = Vector3.MoveTowards(obj.transform.position, targetPlayer.position, Time.deltaTime * 14);
            }
        }

        // Removing an item during foreach breaks the enumerator, so the loop stops after one
        // removal. At most one stale entry goes per frame.
        foreach (var obj in list_Bonuses)
        {
            if(!obj)
            {
                list_Bonuses.Remove(obj);
                break;
            }
            // Picked-up coins are deactivated by OnBonusGlobal rather than destroyed, so they
            // leave the list this way.
            if(!obj.activeInHierarchy)
            {
                list_Bonuses.Remove(obj);
                break;
            }
        }
	}

    void OnTriggerEnter(Collider coll)
    {
        // Items are caught only while the magnet is active, which stops once StopMagnet starts.
        if(isMagnetActive)
        {
            if (coll.gameObject.tag == "Bonus" || coll.gameObject.tag == "Coin")
            {
                list_Bonuses.Add(coll.gameObject);
            }
        }
    }

    IEnumerator StopMagnet()
    {
        isMagnetActive = false;
        // Once isMagnetActive is false nothing new is caught; the magnet stays until caught items
        // are gone, and stays on when another magnet was picked up meanwhile.
        while(list_Bonuses.Count > 0)
        {
            yield return new WaitForEndOfFrame();
        }
        if (isMagnetActive)
        {
            yield break;
        }
        playerHaveMagnet = false;
        magnetTimer = 0f;
        list_Bonuses.Clear();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}

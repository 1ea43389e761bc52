using UnityEngine;
using System.Collections;

public class OnPlayerShield : MonoBehaviour {

    private PlayerMoveVer3 playerMoveVer3;
    [HideInInspector]
    public float time;

    [HideInInspector]
    public GameObject goEffectSource;
    private GameObject goEffectOnPlayer;

	// Use this for initialization
	void Start () 
    {
        //подготовка.
        playerMoveVer3 = FindObjectOfType<PlayerMoveVer3>();

        // A missing key reads 0, so the shield lasts 8 seconds by default.
        if (PlayerPrefs.GetInt("shield") == 0)
        {
            PlayerPrefs.SetInt("shield", 8);
        }
        //активация.
        time = PlayerPrefs.GetInt("shield");
        playerMoveVer3.god = true;

        goEffectOnPlayer = Instantiate(goEffectSource, playerMoveVer3.transform.position, Quaternion.identity) as GameObject;
        // Set before parenting, so these are world coordinates: one unit above the player.
        goEffectOnPlayer.transform.localPosition = new Vector3(goEffectOnPlayer.transform.position.x, goEffectOnPlayer.transform.position.y + 1, transform.position.z);
        goEffectOnPlayer.transform.parent = playerMoveVer3.transform;
        StartCoroutine(Do());
	}

    IEnumerator Do()
    {
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The effect ends, and god too unless a turbo still grants it; removing the component lets
        // the next pickup add a fresh one.
        Destroy(goEffectOnPlayer);
        playerMoveVer3.god = playerMoveVer3.GetComponent<OnPlayerTurbo>() != null;
        Destroy(GetComponent<OnPlayerShield>());
    }
}

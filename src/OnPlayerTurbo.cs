using UnityEngine;
using System.Collections;

public class OnPlayerTurbo : MonoBehaviour {

    float defaultSpeed;
    PlayerMoveVer3 playerMoveVer3;

    public float time;

    [HideInInspector]
    public GameObject goSourceEffectTurboFront;
    [HideInInspector]
    public GameObject goSourceEffectTurboBack;
    GameObject goEffectTurboFront;
    GameObject goEffectTurboBack;

    private float lerpToSpeed = 40f;

        // Use this for initialization
	void Start () {
        playerMoveVer3 = FindObjectOfType<PlayerMoveVer3>();

        if (PlayerPrefs.GetInt("turbo") == 0)
        {
            PlayerPrefs.SetInt("turbo", 5);
        }
        time = PlayerPrefs.GetInt("turbo");
        playerMoveVer3.god = true;

        // Stored before any change so the player slows back to this speed.
        defaultSpeed = playerMoveVer3.speedMoveForvard;
        goEffectTurboFront = Instantiate(goSourceEffectTurboFront, playerMoveVer3.transform.position, Quaternion.identity) as GameObject;
        goEffectTurboFront.transform.parent = playerMoveVer3.transform;
        // Raised half a unit in local space, after parenting to the player.
        goEffectTurboFront.transform.localPosition = new Vector3(goEffectTurboFront.transform.localPosition.x, goEffectTurboFront.transform.localPosition.y + 0.5f, goEffectTurboFront.transform.localPosition.z);

        StartCoroutine(Do());
	}

    IEnumerator Do()
    {
        while (time > 0)
        {
            time -= Time.deltaTime;
            // Reapplied every frame, so the score multiplier stays 3 during turbo whatever else
            // sets it.
            StaticParams.scoreMultiplyer = 3;
            // Speed moves by 10 per second toward 40, e.g. from 20 it reaches 40 after 2 seconds.
            playerMoveVer3.speedMoveForvard = Mathf.MoveTowards(playerMoveVer3.speedMoveForvard, lerpToSpeed, Time.deltaTime * 10);
            yield return new WaitForEndOfFrame();
        }

        Destroy(goEffectTurboBack);
        Destroy(goEffectTurboFront);

        // god stays true until the speed is back at defaultSpeed, with the same 10 per second
        // rate. A turbo picked up meanwhile adds time, and the turbo starts again.
        while (playerMoveVer3.speedMoveForvard > defaultSpeed && time <= 0)
        {
            playerMoveVer3.speedMoveForvard = Mathf.MoveTowards(playerMoveVer3.speedMoveForvard, defaultSpeed, Time.deltaTime * 10);
            yield return new WaitForEndOfFrame();
        }
        if (time > 0)
        {
            StartCoroutine(Do());
            yield break;
        }
        
        StaticParams.scoreMultiplyer = 1;
        // god ends unless a shield still grants it.
        playerMoveVer3.god = playerMoveVer3.GetComponent<OnPlayerShield>() != null;

        Destroy(GetComponent<OnPlayerTurbo>());
    }

    // Update is called once per frame
    void Update()
    {

    }
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the chosen character forward on three lanes while the run is on, and ends the run when it
/// touches an obstacle without god mode.
/// </summary>
public class PlayerMoveVer3 : MonoBehaviour {

    /// <summary>
    /// Distance between two lanes; the middle lane is x = 0.
    /// </summary>
    public static float laneDistance = 2.5f;

    public float speedMoveForvard = StaticParams.starterSpeed;
    /// <summary>
    /// While true, obstacles don't end the run (shield, turbo, continue).
    /// </summary>
    public bool god;

    void Start()
    {
        Controller.OnGameOver += OnGameOver;
    }

    void OnDestroy()
    {
        Controller.OnGameOver -= OnGameOver;
    }

    void Update()
    {
        if (StaticParams.isGameOver)
        {
            return;
        }
        Vector3 position = transform.position;
        if (Input.GetKeyDown(KeyCode.LeftArrow) && position.x > -laneDistance)
        {
            position.x -= laneDistance;
            SoundEffectsController.Play_ByType(AuType.slide);
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) && position.x < laneDistance)
        {
            position.x += laneDistance;
            SoundEffectsController.Play_ByType(AuType.slide);
        }
        position.z += speedMoveForvard * StaticParams.speedMultiplyer * Time.deltaTime;
        transform.position = position;
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Obstacle" && !god && !StaticParams.isGameOver)
        {
            Controller.instance.GameOver();
        }
    }

    void OnGameOver()
    {
        // Every loaded character listens; only the one running falls.
        if (gameObject == StaticParams.player)
        {
            StaticParams.isGameOver = true;
            GetComponent<Animator>().Play("fall");
        }
    }

    /// <summary>
    /// Continue after the rewarded video: stands up, runs on and for a while clears the obstacles
    /// it touches.
    /// </summary>
    public IEnumerator Alive()
    {
        GetComponent<Animator>().Play("standUpFromBack");
        yield return new WaitForSeconds(1f);
        GetComponent<Animator>().Play("Run");
        god = true;
        gameObject.AddComponent<OnPlayerAlive>();
        StaticParams.isGameOver = false;
        yield return new WaitForSeconds(3f);
        god = false;
        Destroy(GetComponent<OnPlayerAlive>());
    }
}

using UnityEngine;

public class CameraFollowFirst : MonoBehaviour {

    public GameObject target;
    public float targetUP;
    public float targetDistance;
    // Kept between frames, so SmoothDamp carries its speed from one frame to the next.
    Vector3 velocity = Vector3.zero;


    void Start()
    {
        	    
    }
   

	// Update is called once per frame
	void Update () {
        // Aims 5 units behind the target along its facing.
        Vector3 setPosition = target.transform.position - target.transform.forward * 5f;
        // Then targetUP higher and targetDistance further back, as offsets from that point.
        setPosition = setPosition + Vector3.up * targetUP - target.transform.forward * targetDistance;
        transform.position = Vector3.SmoothDamp(transform.position, setPosition, ref velocity, 0.05f);

        transform.rotation = target.transform.rotation;
	}
}

using UnityEngine;

public class CameraFollowFirst : MonoBehaviour {

    public GameObject target;
    public float targetUP;
    public float targetDistance;


    void Start()
    {
        	    
    }
   

	// Update is called once per frame
	void Update () {
        Vector3 velocity = Vector3.zero;
        // Aims 5 units behind the target along its facing.
        Vector3 h = target.transform.forward * 5f;
        Vector3 setPosition = target.transform.position - h;
        // Scales the world y and z coordinates themselves, not an offset, so the result depends on
        // where the target is.
        setPosition = new Vector3(setPosition.x, setPosition.y * targetUP, setPosition.z * targetDistance);
        transform.position = Vector3.SmoothDamp(transform.position, setPosition, ref velocity, 0.05f);

        transform.rotation = target.transform.rotation;
	}
}

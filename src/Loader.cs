using UnityEngine;

/// <summary>
/// All callbacks are empty, so this component has no runtime effect.
/// </summary>
public class Loader : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
    }
}

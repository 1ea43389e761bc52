/*
 * Holds a task name set in the inspector and has no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class Task : MonoBehaviour {



    public string taskName;

    void Start() {

    }

    void Update() {

    }
}

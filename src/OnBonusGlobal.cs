/*
 * Returns a bonus to its track by recording it in parentTrack's hidden list and deactivating it.
 */
using UnityEngine;

public class OnBonusGlobal : MonoBehaviour {

    public Track parentTrack;

    public void AddToHidden()
    {
        // parentTrack must be assigned before this is called.
        parentTrack.list_hiddenElements.Add(gameObject);
        gameObject.SetActive(false);
    }
}

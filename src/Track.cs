using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One track section. Its position is its middle; it reaches terrainSizeZ to either side.
/// Picked-up or blown-up elements are hidden on it until the section is recycled.
/// </summary>
public class Track : MonoBehaviour {

    /// <summary>
    /// Half the section's length.
    /// </summary>
    public float terrainSizeZ = 10f;
    public List<GameObject> list_hiddenElements = new List<GameObject>();

    void Awake()
    {
        foreach (OnBonusGlobal bonus in GetComponentsInChildren<OnBonusGlobal>(true))
        {
            bonus.parentTrack = this;
        }
    }

    public void AddToHidden(GameObject go)
    {
        list_hiddenElements.Add(go);
        go.SetActive(false);
    }

    /// <summary>
    /// Called when the section is moved ahead: everything picked up shows again where it was placed.
    /// </summary>
    public void ShowHiddenAgain()
    {
        foreach (GameObject go in list_hiddenElements)
        {
            go.SetActive(true);
        }
        list_hiddenElements.Clear();

        // The magnet pulls coins and crystals away from their places.
        foreach (OnBonusCoin coin in GetComponentsInChildren<OnBonusCoin>())
        {
            coin.transform.localPosition = coin.defaultPosition;
        }
        foreach (OnBonusCrystal crystal in GetComponentsInChildren<OnBonusCrystal>())
        {
            crystal.transform.localPosition = crystal.defaultPosition;
        }
    }

    public void StartRotateAnimations()
    {
        SetAnimatorsEnabled(true);
    }

    public void StopRotateAnimations()
    {
        SetAnimatorsEnabled(false);
    }

    void SetAnimatorsEnabled(bool enabled)
    {
        foreach (Animator animator in GetComponentsInChildren<Animator>())
        {
            animator.enabled = enabled;
        }
    }

    /// <summary>
    /// Puts a random bonus on a random lane in the middle of this section.
    /// </summary>
    public void DropBonus()
    {
        List<GameObject> list_Bonuses = FindObjectOfType<StaticParams>().list_Bonuses;
        GameObject bonus = list_Bonuses[Random.Range(0, list_Bonuses.Count)];
        Vector3 position = new Vector3((Random.Range(0, 3) - 1) * PlayerMoveVer3.laneDistance, transform.position.y + 1, transform.position.z);
        Controller.instance.list_BonusesOnScene.Add(Instantiate(bonus, position, Quaternion.identity) as GameObject);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the promo character: it is not bought but got free with the shop's "get free" button.
/// </summary>
public class PromoPlayer : MonoBehaviour {

    GameObject goButtonGetFree;
    GameObject goButtonPlay;

    void Awake() {
        goButtonGetFree = Helpers.Find("ButtonGetFree");
        goButtonPlay = Helpers.Find("ButtonPlay_players");
    }

    void Start() {
        goButtonGetFree.GetComponent<Button>().onClick.AddListener(() => {
            PlayerPrefs.SetInt(name + "_promo", 1);
            PlayerPrefs.Save();
            SetActiveFalseButtonGetFree(false);
            goButtonPlay.SetActive(true);
        });
        SetActiveFalseButtonGetFree(false);
    }

    public void SetActiveFalseButtonGetFree(bool active) {
        goButtonGetFree.SetActive(active);
    }

    /// <summary>
    /// True once this character was got free; until then the get-free button shows.
    /// </summary>
    public bool CheckIsThisCharAllowedToUse() {
        bool allowed = PlayerPrefs.GetInt(name + "_promo") == 1;
        SetActiveFalseButtonGetFree(!allowed);
        return allowed;
    }
}

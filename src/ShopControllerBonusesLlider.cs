using System.Collections.Generic;
using UI = UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Bonus upgrade shop: shows one bonus model at a time under ShopBonusesElements; each bought level
/// makes that bonus last longer.
/// </summary>
public class ShopControllerBonusesLlider : MonoBehaviour {

    List<OnBonusForShop> list_Bonuses = new List<OnBonusForShop>();
    List<GameObject> list_Models = new List<GameObject>();

    int sliderCounter = 0;

    GameObject goShopUI;
    Transform shopBonusesElements;
    UI.Button buttonNext;
    UI.Button buttonPrevious;
    UI.Button buttonBuy;
    UI.Text textPrice;

    void Awake() {
        goShopUI = Helpers.Find("PanelShopBonuses");
        shopBonusesElements = (Transform)Helpers.Find("ShopBonusesElements", typeof(Transform));
        buttonNext = (UI.Button)Helpers.Find("ButtonNext_bonuses", typeof(UI.Button));
        buttonPrevious = (UI.Button)Helpers.Find("ButtonPrev_bonuses", typeof(UI.Button));
        buttonBuy = (UI.Button)Helpers.Find("ButtonBuy_bonuses", typeof(UI.Button));
        textPrice = (UI.Text)Helpers.Find("TextPrice_bonuses", typeof(UI.Text));
        textPrice.fontSize = Screen.width / 25;
    }

    void Start() {
        buttonNext.onClick.AddListener(() => {
            Slide(1);
        });
        buttonPrevious.onClick.AddListener(() => {
            Slide(-1);
        });
        buttonBuy.onClick.AddListener(() => {
            Buy();
        });
    }

    /// <summary>
    /// Registers a bonus prefab for the shop while the game loads.
    /// </summary>
    public void AwakeStorePrices(OnBonusForShop bonus) {
        list_Bonuses.Add(bonus);
    }

    public void StartShopBonuses() {
        // The models are made once, the first time the shop opens.
        if (list_Models.Count == 0) {
            foreach (OnBonusForShop bonus in list_Bonuses) {
                GameObject model = Instantiate(bonus.gameObject);
                model.transform.parent = shopBonusesElements;
                model.transform.localPosition = new Vector3(0, bonus.YposInShop, 0);
                if (model.GetComponent<OnBonusBomb>()) {
                    model.GetComponent<OnBonusBomb>().inMenu = true;
                }
                list_Models.Add(model);
            }
        }
        goShopUI.SetActive(true);
        ShowSelected();
    }

    public void HideShop() {
        goShopUI.SetActive(false);
        foreach (GameObject model in list_Models) {
            model.SetActive(false);
        }
    }

    /// <summary>
    /// Steps to the next or previous bonus, wrapping around at both ends.
    /// </summary>
    void Slide(int step) {
        sliderCounter = (sliderCounter + step + list_Bonuses.Count) % list_Bonuses.Count;
        ShowSelected();
    }

    void ShowSelected() {
        for (int i = 0; i < list_Models.Count; i++) {
            list_Models[i].SetActive(i == sliderCounter);
        }
        RefreshPriceText();
    }

    void RefreshPriceText() {
        OnBonusForShop bonus = list_Bonuses[sliderCounter];
        int level = PlayerPrefs.GetInt(bonus.name + "_level");
        textPrice.text = level < bonus.prices.Length ? Language.Translate(TextMessage.price) + "\n" + bonus.prices[level].ToString() : string.Empty;
    }

    void Buy() {
        OnBonusForShop bonus = list_Bonuses[sliderCounter];
        int level = PlayerPrefs.GetInt(bonus.name + "_level");
        if (level >= bonus.prices.Length) {
            return;
        }
        if (bonus.prices[level] <= PlayerPrefs.GetInt("money")) {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - bonus.prices[level]);
            string timeKey = TimeKey(bonus.name);
            // An unset time is the pick-up's own default: 5 s for turbo, 8 s for the others.
            int time = PlayerPrefs.GetInt(timeKey) == 0 ? (timeKey == "turbo" ? 5 : 8) : PlayerPrefs.GetInt(timeKey);
            PlayerPrefs.SetInt(timeKey, time + bonus.valuesToAdd[level]);
            PlayerPrefs.SetInt(bonus.name + "_level", level + 1);
            PlayerPrefs.Save();
            RefreshPriceText();
        } else {
            textPrice.text = Language.Translate(TextMessage.notEnoughMoney);
            Invoke("RefreshPriceText", 3f);
        }
    }

    /// <summary>
    /// The PlayerPrefs key under which the bonus's pick-up reads its time.
    /// </summary>
    static string TimeKey(string bonusName) {
        switch (bonusName) {
            case "Magnet":
                return "magnet";
            case "Shield":
                return "shield";
            case "Turbo":
                return "turbo";
            default:
                return bonusName;
        }
    }
}

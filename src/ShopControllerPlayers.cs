/*
 * Runs the character shop. Characters in list_Players slide along X toward targets in
 * list_Positions, and the one at index sliderCounter sits at the default X and spins. Ownership is
 * a PlayerPrefs int keyed by the character's GameObject name, where 1 means owned. Price codes
 * come from list_price at the same index. InitShop fills the positions and defaults that Update
 * reads, and HideOtherPlayers ends the shop by saving the choice and publishing
 * StaticParams.player.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections;
using System.Collections.Generic;
using UI = UnityEngine.UI;
using UnityEngine;

public class ShopControllerPlayers : MonoBehaviour {

    public static ShopControllerPlayers instance = null;

    /// <summary>
    /// Holds one entry per character index, parallel to list_Players. -1 means free but gated by
    /// PromoPlayer, -2 means it costs 5 crystals, and any other value is a coin price.
    /// </summary>
    int[] list_price = new int[] { 0, 10000, -1, -2, 15000, 20000, 25000, 30000, 35000}; 
    public List<GameObject> list_Players = new List<GameObject>();
    /// <summary>
    /// Target X per character, which Update eases each character toward.
    /// </summary>
    public List<float> list_Positions = new List<float>();

    bool isShopActiveNow = false;

    /// <summary>
    /// How far along X the outgoing character's target moves on each slide step.
    /// </summary>
    public float distanceBetween = 0f;
    float defaultZposition = 0f;
    float defaultXposition = 0f;
    float defaultYposition = 0f;
    /// <summary>
    /// Maximum units per second passed to MoveTowards.
    /// </summary>
    public float positionDamping = 4f;
    UI.Button buttonNext;
    UI.Button buttonPrevious;
    UI.Button buttonBuy;
    UI.Button buttonRatingInMenu;
    GameObject gobuttonBuy;
    GameObject goShopUI;
    GameObject goButtonPlay;
    UI.Text textPrice;
    UI.Text textMoney;

    private string nameSelectedPerson;

    [HideInInspector]
    public int sliderCounter = 0;
    ColorWorker colorWorker;

    /// <summary>
    /// Keeps the running FreezeButtons coroutine so that a new slide step can stop it before
    /// restarting, which resets the 1.5 second lock.
    /// </summary>
    IEnumerator Freezer;

    void Awake() {
        instance = this;

        // Helpers sees inactive objects, so UI that starts hidden is still found.
        buttonNext = (UI.Button)Helpers.Find("ButtonNext_players", typeof(UI.Button));
        buttonPrevious = (UI.Button)Helpers.Find("ButtonPrev_players", typeof(UI.Button));
        buttonRatingInMenu = (UI.Button)Helpers.Find("RatingInMenu", typeof(UI.Button));
        gobuttonBuy = Helpers.Find("ButtonBuy_players");
        goShopUI = Helpers.Find("PanelShopPlayers");
        goButtonPlay = Helpers.Find("ButtonPlay_players");


        buttonBuy = gobuttonBuy.GetComponent<UI.Button>();
        textPrice = (UI.Text)Helpers.Find("TextPrice_players", typeof(UI.Text));
        textMoney = (UI.Text)Helpers.Find("TextMoney_players", typeof(UI.Text));
        // Integer division against screen width. For example, a width of 1050 gives money text
        // size 30 and price text size 42.
        textMoney.fontSize = Screen.width / 35;
        textPrice.fontSize = Screen.width / 25;

        colorWorker = GetComponent<ColorWorker>();
    }

    void Start() {
        // Creates an initial enumerator so the first StopCoroutine in Previous or Next has
        // something to stop.
        Freezer = FreezeButtons();

        ((UI.Button)Helpers.Find("ButtonQuality", typeof(UI.Button))).onClick.AddListener(() => {
            // Toggles the light named "Directional Light" between no shadows and soft shadows.
            Light myGameObjectLight = GameObject.Find("Directional Light").GetComponent<Light>();
            if (myGameObjectLight.shadows == LightShadows.None) {
                myGameObjectLight.shadows = LightShadows.Soft;
            } else {
                myGameObjectLight.shadows = LightShadows.None;
            }
        });

        buttonNext.onClick.AddListener(() => {
            Previous();
        });
        buttonPrevious.onClick.AddListener(() => {
            Next();
        });
        buttonBuy.onClick.AddListener(() => {
            Buy();
        });

        buttonRatingInMenu.onClick.AddListener(() => {
            // Activate makes Play Games the Social.Active platform, which the cast before
            // ShowLeaderboardUI depends on.
            PlayGamesPlatform.Activate();
            // Authentication is asynchronous, so the score is reported once it has signed the user
            // in.
            Social.localUser.Authenticate((bool success) => {
                if (Social.localUser.authenticated) {
                    // Reports the BestScore preference. The leaderboard UI opens only when the
                    // report succeeds.
                    Social.ReportScore(PlayerPrefs.GetInt("BestScore"), "YOUR_LEADERBOARD_ID", (bool success) => {
                        if (success) {
                            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
                        } else {
                            // can't take leaderboard
                        }
                    });

                }
            });
        });

        // Shifts every target left by distanceBetween once per slider step. For example,
        // sliderCounter 2 with a distance of 3 lowers each entry by 6.
        for (int i = 0; i < sliderCounter; i++) {
            for (int j = 0; j < list_Players.Count; j++) {
                list_Positions[j] -= distanceBetween;
            }
        }
    }

    public void InitShop() {
        isShopActiveNow = true;
        StartShopPlayers();
        goShopUI.SetActive(true);
        goButtonPlay.SetActive(true);

        // The first character is always marked owned.
        PlayerPrefs.SetInt(list_Players[0].name, 1);

        sliderCounter = PlayerPrefs.GetInt("player");

        RefreshPriceText();
        // StartShopPlayers already toggled Rigidbodies this frame. Because AddComponent is
        // immediate and Destroy waits until the end of the frame, this second call leaves the
        // characters without Rigidbodies either way.
        RemoveAddRigidbodies();

        
        // Appends one entry per character. The loop below overwrites the first Count entries.
        foreach (GameObject p in list_Players) {
            list_Positions.Add(defaultXposition);
            p.SetActive(true);
        }
        // The defaults come from character 0's current position, and every character later shares
        // its Y and Z.
        defaultZposition = list_Players[0].transform.position.z;
        defaultXposition = list_Players[0].transform.position.x;
        defaultYposition = list_Players[0].transform.position.y;
        
        // The selected character goes to the default X, while the others are parked at X = 10.
        for (int i = 0; i < list_Players.Count; i++) {
            if (i == sliderCounter) {
                list_Positions[i] = defaultXposition;
            } else {
                list_Positions[i] = 10f;
            }
            list_Players[i].transform.position = new Vector3(list_Positions[i], list_Players[i].transform.position.y, defaultZposition);
        }
    }

    public void StartShopPlayers() {
        RemoveAddRigidbodies();
        for (int i = 0; i < list_Players.Count; i++) {
            list_Players[i].SetActive(true);
            // Resets the body, hair and tail parts of each character to their starting colors.
            colorWorker.ApplyStartColor(list_Players[i].transform, "body");
            colorWorker.ApplyStartColor(list_Players[i].transform, "hair");
            colorWorker.ApplyStartColor(list_Players[i].transform, "tail");
        }
        goShopUI.SetActive(true);
        goButtonPlay.SetActive(true);
        isShopActiveNow = true;
        RefreshPriceText();
    }

    /// <summary>
    /// Leaves only the selected character active and facing forward, hides the shop UI, saves the
    /// choice, and toggles Rigidbodies once more before play.
    /// </summary>
    public void HideOtherPlayers() {
        for (int i = 0; i < list_Players.Count; i++) {
            if (i != sliderCounter) {
                list_Players[i].SetActive(false);
            } else {
                list_Players[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
        }
        goShopUI.SetActive(false);
        goButtonPlay.SetActive(false);
        Select();
        RemoveAddRigidbodies();
        StaticParams.player = list_Players[sliderCounter];
        isShopActiveNow = false;
    }

    float lerpToRotation = 0f;

    private void Update() {
        if (isShopActiveNow) {
            // The selected character spins at one unit per second.
            lerpToRotation += Time.deltaTime;
            for (int i = 0; i < list_Players.Count; i++) {
                Vector3 position = list_Players[i].transform.position;
                // Limits each step to positionDamping times the frame time. At 60 fps with a
                // damping of 4, that is about 0.067 units per frame.
                position = Vector3.MoveTowards(position, new Vector3(list_Positions[i], list_Players[i].transform.position.y, defaultZposition), positionDamping * Time.deltaTime);

                if (i == sliderCounter) {
                    list_Players[i].transform.localRotation =
                        Quaternion.EulerRotation(
                            new Vector3(list_Players[i].transform.localRotation.x, lerpToRotation, list_Players[i].transform.localRotation.z));
                }

                // Forces Y to the default height whatever MoveTowards produced.
                list_Players[i].transform.position = new Vector3(position.x, defaultYposition, position.z);
            }
        }
        // Refreshes the money text every frame, even while the shop is inactive.
        textMoney.text = PlayerPrefs.GetInt("money").ToString();
    }
    /// <summary>
    /// The current character's target moves left by distanceBetween, and it turns to -90 and runs
    /// out. The index wraps, so with nine characters, 0 goes to 8. The new character snaps to the
    /// default X, faces forward and plays burrowUp.
    /// </summary>
    void Previous() {
        list_Positions[sliderCounter] -= distanceBetween;

        list_Players[sliderCounter].GetComponent<Animator>().Play("Run");
        list_Players[sliderCounter].transform.rotation = Quaternion.Euler(new Vector3(0, -90, 0));

        sliderCounter--;

        if (sliderCounter < 0) {
            sliderCounter = list_Players.Count - 1;
        }

        list_Positions[sliderCounter] = defaultXposition;
        list_Players[sliderCounter].transform.position = new Vector3(defaultXposition, list_Players[sliderCounter].transform.position.y, list_Players[sliderCounter].transform.position.z);
        list_Players[sliderCounter].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        list_Players[sliderCounter].GetComponent<Animator>().Play("burrowUp");
        RefreshPriceText();

        // Stopping the old coroutine first keeps an earlier one from re-enabling the buttons
        // before the new 1.5 seconds have passed.
        StopCoroutine(Freezer);
        Freezer = FreezeButtons();
        StartCoroutine(Freezer);
    }

    /// <summary>
    /// Mirrors Previous. The outgoing character moves right and faces 90, and the index wraps from
    /// the last character back to 0.
    /// </summary>
    void Next() {
        list_Positions[sliderCounter] += distanceBetween;

        list_Players[sliderCounter].GetComponent<Animator>().Play("Run");
        list_Players[sliderCounter].transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0));

        sliderCounter++;

        if (sliderCounter > list_Players.Count - 1) {
            sliderCounter = 0;
        }

        list_Positions[sliderCounter] = defaultXposition;
        list_Players[sliderCounter].transform.position = new Vector3(defaultXposition, list_Players[sliderCounter].transform.position.y, list_Players[sliderCounter].transform.position.z);
        list_Players[sliderCounter].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        list_Players[sliderCounter].GetComponent<Animator>().Play("burrowUp");

        RefreshPriceText();
        StopCoroutine(Freezer);
        Freezer = FreezeButtons();
        StartCoroutine(Freezer);
    }
    /// <summary>
    /// For an unowned character, it shows text by price code and picks which of the Buy and Play
    /// buttons to show. For an owned character, it clears the price and shows only Play.
    /// </summary>
    void RefreshPriceText() {
        textMoney.text = PlayerPrefs.GetInt("money").ToString();
       
        if (PlayerPrefs.GetInt(list_Players[sliderCounter].name) == 0) {
            // For the -2 code, this text is replaced a few lines below with the crystal counts.
            textPrice.text = list_price[sliderCounter] == -1 ? Language.Translate(TextMessage.GetFree) : Language.Translate(TextMessage.price) + "\n" + list_price[sliderCounter].ToString();
            if (list_price[sliderCounter] == -1) {
                gobuttonBuy.SetActive(false);

                //проверяем можно ли пользоваться этим перса
                if (list_Players[sliderCounter].GetComponent<PromoPlayer>().CheckIsThisCharAllowedToUse()) {
                    goButtonPlay.SetActive(true);
                } else {
                    goButtonPlay.SetActive(false);
                }

            } else if (list_price[sliderCounter] == -2) {
                gobuttonBuy.SetActive(true);
                goButtonPlay.SetActive(false);
                textPrice.text = Language.Translate(TextMessage.crystalsNeed) + " 5\n" + Language.Translate(TextMessage.crystalsHave) + " " + PlayerPrefs.GetInt("CountCrystals").ToString();
                // Hides every promo "get free" button while a paid character is shown.
                foreach (PromoPlayer promo in FindObjectsOfType<PromoPlayer>()) {
                    promo.SetActiveFalseButtonGetFree(false);
                }
            } else {
                gobuttonBuy.SetActive(true);
                goButtonPlay.SetActive(false);
                foreach (PromoPlayer promo in FindObjectsOfType<PromoPlayer>()) {
                    promo.SetActiveFalseButtonGetFree(false);
                }
            }
        } else {
            textPrice.text = string.Empty;
            gobuttonBuy.SetActive(false);
            goButtonPlay.SetActive(true);
        }
    }

    void Select() {
        // Writes and saves only when the selection actually changed.
        if (PlayerPrefs.GetInt("player") != sliderCounter) {
            PlayerPrefs.SetInt("player", sliderCounter);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Spends 5 crystals for the -2 code, or otherwise compares the coin price with the money
    /// preference. For example, 12000 money and a 10000 price leave 2000 and mark the character
    /// owned. On failure, it shows a message for 3 seconds.
    /// </summary>
    void Buy() {
        if (list_price[sliderCounter] == -2) {
            if (PlayerPrefs.GetInt("CountCrystals") >= 5) {
                PlayerPrefs.SetInt("CountCrystals", PlayerPrefs.GetInt("CountCrystals") - 5);
                PlayerPrefs.SetInt(list_Players[sliderCounter].name, 1);
                PlayerPrefs.Save();
                RefreshPriceText();
            } else {
                textPrice.text = Language.Translate(TextMessage.notEnoughCrystals);
                // Invoke finds the method by its name string, so renaming DefaultText stops this
                // reset.
                Invoke("DefaultText", 3f);
            }
        }
        else if (list_price[sliderCounter] <= PlayerPrefs.GetInt("money")) {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - list_price[sliderCounter]);
            PlayerPrefs.SetInt(list_Players[sliderCounter].name, 1);
            PlayerPrefs.Save();
            RefreshPriceText();
        } else {
            textPrice.text = Language.Translate(TextMessage.notEnoughMoney);
            Invoke("DefaultText", 3f);
        }
    }

    void DefaultText() {
        RefreshPriceText();
    }

    bool English() {
        if (PlayerPrefs.GetInt("english") == 1) {
            return true;
        } else return false;
    }

    /// <summary>
    /// Reads the current state from the first character only, then removes or adds a Rigidbody on
    /// every character. The constraints freeze rotation on all axes.
    /// </summary>
    void RemoveAddRigidbodies() {
        if (list_Players[0].GetComponent<Rigidbody>()) {
            foreach (GameObject p in list_Players) {
                Destroy(p.GetComponent<Rigidbody>());
            }
        } else {
            foreach (GameObject p in list_Players) {
                p.AddComponent<Rigidbody>();
                p.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezeRotationZ;
            }
        }
    }

    public void OnTextureSetColorPressed() {
        // Recolors only the currently selected character.
        colorWorker.DefineAndApplyColor(list_Players[sliderCounter].transform);
    }

    /// <summary>
    /// Locks both arrow buttons for 1.5 seconds while a slide plays out.
    /// </summary>
    IEnumerator FreezeButtons() {
        buttonNext.interactable = false;
        buttonPrevious.interactable = false;

        yield return new WaitForSeconds(1.5f);

        buttonNext.interactable = true;
        buttonPrevious.interactable = true;
    }
}

/*
 * Recolors parts of a player model from a color picker and keeps the choice in PlayerPrefs. Awake
 * looks up the UI and wires three buttons that pick which part is edited. Start then subscribes to
 * the picker, so every change recolors the player currently selected in the shop. Saved channels
 * use keys built from player name, part name and a channel suffix, e.g. "player0hair_r".
 * ApplyStartColor reads these back and, for player0 to player3, first seeds defaults when they are
 * absent.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class ColorWorker : MonoBehaviour {

    private GameObject panelColor;
    /// <summary>
    /// Part being edited. It is matched as a substring of child names and used inside the
    /// PlayerPrefs keys, so it has to stay "body", "hair" or "tail" to line up with the stored
    /// defaults.
    /// </summary>
    private string objectToChange = "body";
    private Button buttonBody;
    private Button buttonHead;
    private Button buttonBack;

    private ColorPicker colorPicker;
    private Vector3 mpos;

    void Awake()
    {
        //1. GetUI References
        panelColor = Helpers.Find("PanelColorChanger");
        buttonBody = (Button)(Helpers.Find("ButtonBody", typeof(Button)));
        buttonHead = (Button)(Helpers.Find("ButtonHead", typeof(Button)));
        buttonBack = (Button)(Helpers.Find("ButtonBack", typeof(Button)));
        //2. Assign Button Actions
        buttonBody.onClick.AddListener(() => { objectToChange = "body"; });
        buttonHead.onClick.AddListener(() => { objectToChange = "hair"; });
        buttonBack.onClick.AddListener(() => { objectToChange = "tail"; });

        // Start subscribes to this picker, so it has to be looked up here in Awake, before Start
        // runs.
        colorPicker = (ColorPicker)Helpers.Find("Picker 2.0", typeof(ColorPicker));
    }

    void Start()
    {
        colorPicker.onValueChanged.AddListener((color) =>
        {
            // The color argument is not used, because ApplyColor reads CurrentColor itself; the
            // target is the player at sliderCounter in the shop list when the change fires.
            DefineAndApplyColor(ShopControllerPlayers.instance.list_Players[ShopControllerPlayers.instance.sliderCounter].transform);
        });
    }


    void Update()
    {
    }

    public void DefineAndApplyColor(Transform _player)
    {
        // The recoloring runs as a coroutine on this component, so it happens no earlier than the
        // end of the current frame.
        StartCoroutine(ApplyColor(_player));
    }
    IEnumerator ApplyColor(Transform _player)
    {
        // CurrentColor and objectToChange are read only after this wait, so a part button clicked
        // earlier in the same frame still decides which part changes.
        yield return new WaitForEndOfFrame();
        Color meinColor = colorPicker.CurrentColor;
        //Alle Körperteile des Spielers durchgehen
        foreach (Transform part in _player)
        {
            //Prüfen, ob Körperteil geändert werden soll
            if (part.name.Contains(objectToChange))
            {
                // Only direct children of _player are searched, and the break below stops at the
                // first child whose name contains the part.
                SkinnedMeshRenderer _bodyMesh = part.GetComponent<SkinnedMeshRenderer>();
                // Every material on the renderer gets the Standard shader and the same color, so a
                // part with several materials is tinted evenly.
                foreach (Material _material in _bodyMesh.materials)
                {
                    _material.shader = Shader.Find("Standard");
                    //Farbe in Material setzen, jeweils für Körper, Haare und Schwanz
                    _material.SetColor("_Color", new Color(meinColor.r, meinColor.g, meinColor.b, meinColor.a));
                }
                //Farbwerte in PlayerPrefs abspeichern, für Anwendung bei Start
                PlayerPrefs.SetFloat(_player.name + objectToChange + "_r", meinColor.r);
                PlayerPrefs.SetFloat(_player.name + objectToChange + "_g", meinColor.g);
                PlayerPrefs.SetFloat(_player.name + objectToChange + "_b", meinColor.b);
                PlayerPrefs.SetFloat(_player.name + objectToChange + "_a", meinColor.a);
                break;
            }
        }
    }

    /// <summary>
    /// Farbeinstellung bei Start des Spiels anwenden
    /// </summary>
    public void ApplyStartColor(Transform _player, string _objectToChange)
    {
        // Takes the part as an argument and leaves objectToChange untouched, so startup coloring
        // does not change which part the buttons edit.
        foreach (Transform part in _player)
        {
            if (part.name.Contains(_objectToChange))
            {
                SkinnedMeshRenderer _bodyMesh = part.GetComponent<SkinnedMeshRenderer>();
                _bodyMesh.material.shader = Shader.Find("Standard");
                //Standardfarben für Player 0 bis 3, zu Anzeigezwecken
                if (_player.name == "player0" && !PlayerPrefs.HasKey(_player.name + _objectToChange + "_r"))
                {
                    // Nothing saved yet for the requested part: defaults for all three parts are
                    // written.
                    StoreDefaultColor(_player.name, "hair", .329f, .121f, .427f, 1);
                    StoreDefaultColor(_player.name, "tail", .329f, .121f, .427f, 1);
                    StoreDefaultColor(_player.name, "body", .560f, .564f, .564f, 1);
                }
                else if (_player.name == "player1" && !PlayerPrefs.HasKey(_player.name + _objectToChange + "_r"))
                {
                    StoreDefaultColor(_player.name, "hair", .035294f, 0f, .466666f, 1);
                    StoreDefaultColor(_player.name, "tail", .035294f, 0f, .466666f, 1);
                    StoreDefaultColor(_player.name, "body", 0f, 0f, .1764f, 1);
                }
                else if (_player.name == "player2" && !PlayerPrefs.HasKey(_player.name + _objectToChange + "_r"))
                {
                    StoreDefaultColor(_player.name, "hair", .831f, .666f, .125f, 1);
                    StoreDefaultColor(_player.name, "tail", .831f, .666f, .125f, 1);
                    StoreDefaultColor(_player.name, "body", .98f, .682f, .333f, 1);
                }
                else if (_player.name == "player3" && !PlayerPrefs.HasKey(_player.name + _objectToChange + "_r"))
                {
                    StoreDefaultColor(_player.name, "hair", (255f / 255f), 0f, (153f / 255f), 1);
                    StoreDefaultColor(_player.name, "tail", (255f / 255f), 0f, (153f / 255f), 1);
                    // Converting Color32 to Color divides each byte by 255, so 248 becomes about
                    // 0.973 for red.
                    Color storedColor = new Color32(248, 185, 207, 255);
                    StoreDefaultColor(_player.name, "body", storedColor.r, storedColor.g, storedColor.b, 1);
                }

                // For a player name other than player0 to player3 with nothing stored,
                // PlayerPrefs.GetFloat returns 0 for each missing key.
                foreach (Material _material in _bodyMesh.materials)
                {
                    _material.SetColor("_Color", new Color(PlayerPrefs.GetFloat(_player.name + _objectToChange + "_r"), PlayerPrefs.GetFloat(_player.name + _objectToChange + "_g"), PlayerPrefs.GetFloat(_player.name + _objectToChange + "_b"), PlayerPrefs.GetFloat(_player.name + _objectToChange + "_a")));
                }
                break;
            }
        }

    }

    /// <summary>
    /// hilfsfunktion um Farbwerte in PlayerPrefs zu speichern
    /// </summary>
    private void StoreDefaultColor(string playerName, string _objectToChange, float r, float g, float b, float a)
    {
        // Writes one float per channel, under the same name, part and suffix keys that ApplyColor
        // and ApplyStartColor use.
        PlayerPrefs.SetFloat(playerName + _objectToChange + "_r", r);
        PlayerPrefs.SetFloat(playerName + _objectToChange + "_g", g);
        PlayerPrefs.SetFloat(playerName + _objectToChange + "_b", b);
        PlayerPrefs.SetFloat(playerName + _objectToChange + "_a", a);
    }


}

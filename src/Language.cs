/*
 * Loads the game's UI text in the device language and answers lookups for messages, fonts and
 * localized sprites. Awake reads the OS language once per run into the static sLanguage, loads the
 * matching Resources/Texts file, and splits it into actualText. Translate must be called only
 * after that, because it maps each TextMessage to a fixed line of that array. DefineTextFont and
 * GetSprite choose the Cyrillic or Latin variant from the same language string, so they work only
 * once sLanguage is set.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Language : MonoBehaviour
{
    //Debug
    private bool isDebug = false;

    /// <summary>
    /// Static, so the language is detected once and kept across scene loads; empty means it has not
    /// been detected yet.
    /// </summary>
    public static string sLanguage = string.Empty;
    /// <summary>
    /// One entry per line of the loaded text file; Translate reads indices 0 to 21, so the file's
    /// line order must match those cases.
    /// </summary>
    public static string[] actualText;
    private TextAsset sourceTexts;
    /// <summary>
    /// Cached fonts, filled on demand by DefineTextFont.
    /// </summary>
    public static Font RU, EN;
    private int count = 0;

    private void Awake()
    {
        //Если не задано, то определить язык системы. Если задано - игнорировать.
        if (Language.sLanguage == string.Empty)
        {
            // isDebug forces "Ukrainian"; otherwise this is the SystemLanguage enum name, such as
            // "Russian". Ukrainian has no branch below, so it reads English text while
            // DefineTextFont and GetSprite still pick the Cyrillic variants.
            Language.sLanguage = this.isDebug ? "Ukrainian" : Application.systemLanguage.ToString();

            if (Language.sLanguage == "Unknown")
            {
                // "Unknown" is the enum name when the OS language cannot be identified.
                this.sourceTexts = Resources.Load<TextAsset>("Texts/English");
            }
              else if (Language.sLanguage == "Russian")
            {
                this.sourceTexts = Resources.Load<TextAsset>("Texts/" + Language.sLanguage);
                // Only the Russian branch swaps the font on existing Text components here.
                Language.SetKyrillicFont();
            }
            else if (Language.sLanguage == "Indonesian")
            {
                this.sourceTexts = Resources.Load<TextAsset>("Texts/" + Language.sLanguage);
            }
            else if (Language.sLanguage == "Portuguese")
            {
                this.sourceTexts = Resources.Load<TextAsset>("Texts/" + Language.sLanguage);
            }
            else if (Language.sLanguage == "Turkish")
            {
                this.sourceTexts = Resources.Load<TextAsset>("Texts/" + Language.sLanguage);
            }
            else if (Language.sLanguage == "Spanish")
            {
                this.sourceTexts = Resources.Load<TextAsset>("Texts/" + Language.sLanguage);
            }
            else if (Language.sLanguage == "Polish")
            {
                this.sourceTexts = Resources.Load<TextAsset>("Texts/" + Language.sLanguage);
            }
            else
            {
                this.sourceTexts = Resources.Load<TextAsset>("Texts/English");
            }

            //Если с каким-либо языком перевода нет - загрузить английский.
            if (!this.sourceTexts || this.sourceTexts == null)
            {
                // Resources.Load returns null when the asset is missing, so a language without a
                // file falls back to English.
                this.sourceTexts = Resources.Load<TextAsset>("Texts/English");
            }

            //Преобразовать полученный текст перевода в массив строк.
            actualText = this.sourceTexts.text.Split("\n"[0]);
        }
    }

    public static void SetKyrillicFont()
    {
        Font fnt = Resources.Load<Font>("Texts/v_CCZoinks");          
        // Applies the font to each object Helpers.FindAll returns for "Text" that has a UI Text
        // component; objects without one are skipped.
        GameObject[] texts = Helpers.FindAll("Text");
        foreach (GameObject go in texts)
        {
            if (go.GetComponent<Text>() != null)
            {
                go.GetComponent<Text>().font = fnt;
            }
        }
    }

    // Use this for initialization
    void Start()
    {      
    }

    //Проверить загружен ли необходимый шрифт, в зависимости от языка перевода. Если нет - загрузить и вернуть.
    //Иначе сразу вернуть.
    public static Font DefineTextFont()
    {
        //если не задан (RU или EN) - найти какой необходимо по языку ОС.
        if (!RU)
        {
            // Russian and Ukrainian share the RU font; every other language uses EN.
            if (Language.sLanguage == "Russian" || Language.sLanguage == "Ukrainian")
            {
                RU = Resources.Load<Font>("Texts/RU");
            }
            else
            {
                EN = Resources.Load<Font>("Texts/EN");
            }
        }

        if (Language.sLanguage == "Russian" || Language.sLanguage == "Ukrainian")
        {
            return RU;
        }
        else
        {
            return EN;
        }
    }

    //Выдать Sprite по переводу и названию. Получает Sprite, Sprite-Atlas или вообще None.
    public static Sprite
        GetSprite(string _spriteName, string _textureName)
    {
        // The suffix selects the localized sprite. For example, in Russian GetSprite("UI/Buttons",
        // "Play") looks for a sprite named "PlayRU". Other languages use the name unchanged.
        if (Language.sLanguage == "Russian")
        {
            _textureName += "RU";
        }
        else if (Language.sLanguage == "Ukrainian")
        {
            _textureName += "UA";
        }

        // LoadAll returns every sprite stored at that resource path, such as all slices of an
        // atlas. The names are then copied so the requested sprite can be found by name.
        Sprite[] sprites = Resources.LoadAll<Sprite>(_spriteName);
        string[] sprNames = new string[sprites.Length];

        for (int i = 0; i < sprNames.Length; i++)
        {
            sprNames[i] = sprites[i].name;
        }

        return sprites[Array.IndexOf(sprNames, _textureName)];
    }

    //По переводу и позиции в массиве отдать текст для этой позиции.
    public static string Translate(TextMessage _tm)
    {
        // Each message has a fixed line index in actualText, and any value without a case returns
        // "none".
        switch (_tm)
        {
            case TextMessage.crystalTask:
                return Language.actualText[0];

            case TextMessage.crystalCommentLeft:
                // The text file uses "joj" for a line break inside a message, because real
                // newlines separate messages in the file.
                return actualText[1].Replace("joj", "\n");

            case TextMessage.noInternet:
                return actualText[2].Replace("joj","\n");

            case TextMessage.crystallWaits:
                return actualText[3].Replace("joj", "\n");

            case TextMessage.Play10min:
                return actualText[4].Replace("joj", "\n");

            case TextMessage.left:
                return actualText[5];

            case TextMessage.min:
                return actualText[6];

            case TextMessage.TaskCompleted:
                return actualText[7];

            case TextMessage.taskTimePlayCompletedText:
                return actualText[8];

            case TextMessage.play20Games:
                return actualText[9];

            case TextMessage.gamesToPlayLeft:
                return actualText[10];

            case TextMessage.taskCompletedCountPlay:
                return actualText[11];

            case TextMessage.taskDayPlay_play5daysAndGetBonus:
                return actualText[12];

            case TextMessage.taskDayPlay_DaysLeft:
                return actualText[13];
            
            case TextMessage.taskDayPlay_TaskCompleted:
                return actualText[14];

            case TextMessage.taskCrystalFound:
                return actualText[15];

            case TextMessage.crystalsHave:
                return actualText[16];

            case TextMessage.crystalsNeed:
                return actualText[17];

            case TextMessage.notEnoughMoney:
                return actualText[18];

            case TextMessage.notEnoughCrystals:
                return actualText[19];

            case TextMessage.price:
                return actualText[20];

            case TextMessage.GetFree:
                return actualText[21];
            
            default:
                return "none";
        }
    }
}

/*
 * Keeps a lazily created single instance that holds the current language and a JSON table of texts
 * loaded from Resources. On first access it resolves the language and loads the table, and it
 * writes the language to PlayerPrefs if none was saved. Text components call GetStringByKey to
 * look up strings. ChangeLanguage swaps the table and saves the new choice.
 */
using System;
using UnityEngine;
using NiceJson;
public class LanguageManager
{
    public enum GameLanguage
    {
        English,
        Farsi,
        None
    }

    /// <summary>
    /// The parsed JSON object of key-to-string pairs. It is replaced wholesale whenever the
    /// language changes, and it is null when no resource was found.
    /// </summary>
    private JsonNode texts;

    private GameLanguage currentLanguage = GameLanguage.None;

    private static LanguageManager _instance = null;
    /// <summary>
    /// The instance is built and initialized on first read. The first GameText or GameTextPro Awake
    /// is therefore enough to load the texts.
    /// </summary>
    public static LanguageManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LanguageManager();
                _instance.InitializeLanguage();
            }
            return _instance;
        }
    }

    public GameLanguage CurrentLanguage
    {
        get { return currentLanguage; }
    }

    private void InitializeLanguage()
    {
        string lang = "en";
        bool keyExists = true;
        if (PlayerPrefs.HasKey("lang"))
        {
            lang = PlayerPrefs.GetString("lang");
        }

        else
        {
            keyExists = false;
        }

        currentLanguage = GameLanguage.None;

        lang = "en";
        if (lang == "en")
        {
            currentLanguage = GameLanguage.English;
        }

        else if (lang == "fa")
        {
            currentLanguage = GameLanguage.Farsi;
        }

        else
        {
            currentLanguage = GameLanguage.Farsi;
        }
        currentLanguage = GameLanguage.Farsi;

        ChangeLanguageTexts(currentLanguage);
        
        // Only a run with no saved "lang" key writes the resolved language back. An existing saved
        // value is never overwritten here.
        if (!keyExists)
        {
            SaveLanguage(currentLanguage);
        }
    }

    private void ChangeLanguageTexts(GameLanguage language)
    {
        // The resource name is the enum name followed by "Texts", so Farsi loads "FarsiTexts".
        var textAsset = Resources.Load<TextAsset>(language + "Texts");
        if (textAsset != null)
        {
            texts = JsonNode.ParseJsonString(textAsset.text);
        }
        else
        {
            texts = null;
        }
    }

    /// <summary>
    /// There are three outcomes: null when no table is loaded, the stored string when the key
    /// exists, and an empty string when it does not.
    /// </summary>
    public string GetStringByKey(string key)
    {
        if (texts == null)
        {
            return null;
        }
        if (texts.ContainsKey(key))
        {
            return (string)texts[key];
        }
        return String.Empty;
    }

    public void ChangeLanguage(GameLanguage newLanguage)
    {
        // Picking the language already in use returns early, with no reload and no save.
        if (currentLanguage == newLanguage)
        {
            return;
        }
        currentLanguage = newLanguage;
        // Components that have already run Awake, and their static font caches, are not refreshed
        // by this.
        ChangeLanguageTexts(newLanguage);
        SaveLanguage(newLanguage);
    }

    private void SaveLanguage(GameLanguage lang)
    {
        // GameLanguage.None has no case, so nothing is written to PlayerPrefs for it.
        switch (lang)
        {
            case GameLanguage.English:
                PlayerPrefs.SetString("lang", "en");
                break;
            case GameLanguage.Farsi:
                PlayerPrefs.SetString("lang", "fa");
                break;
        }
    }
}

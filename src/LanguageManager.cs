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

    private JsonNode texts;

    private GameLanguage currentLanguage = GameLanguage.None;

    private static LanguageManager _instance = null;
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
        bool keyExits = true;
        if (PlayerPrefs.HasKey("lang"))
        {
            lang = PlayerPrefs.GetString("lang");
        }

        else
        {
            keyExits = false;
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
        
        if (!keyExits)
        {
            SaveLAngOnMemory(currentLanguage);
        }
    }

    private void ChangeLanguageTexts(GameLanguage language)
    {
        var txts = Resources.Load<TextAsset>(language + "Texts");
        if (txts != null)
        {
            texts = JsonNode.ParseJsonString(txts.text);
        }
        else
        {
            texts = null;
        }
    }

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
        if (currentLanguage == newLanguage)
        {
            return;
        }
        currentLanguage = newLanguage;
        ChangeLanguageTexts(newLanguage);
        SaveLAngOnMemory(newLanguage);
    }

    private void SaveLAngOnMemory(GameLanguage lang)
    {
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

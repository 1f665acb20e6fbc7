/*
 * The TextMeshPro counterpart of GameText. On Awake it loads a language-dependent TMP font asset
 * once into a static cache and assigns it, then sets text to the localized string for textKey when
 * one is found. Its font cache is separate from GameText's, because the two hold different font
 * types.
 */
using UnityEngine;
using TMPro;

public class GameTextPro : TextMeshProUGUI
{
    public GameTextPro()
    {
    }

    [SerializeField]
    public string textKey = string.Empty;

    protected override void Awake()
    {
        base.Awake();

        if (gameFont == null)
        {
            if (LanguageManager.Instance.CurrentLanguage == LanguageManager.GameLanguage.English)
            {
                gameFont = Resources.Load<TMP_FontAsset>("Fonts/CALIBRI");
            }

            else
            {
                gameFont = Resources.Load<TMP_FontAsset>("Fonts/IRAN_SANS");
            }
        }

        // A failed load leaves the TMP font asset assigned in the inspector in place.
        if (gameFont != null)
        {
            font = gameFont;
        }

        if (!string.IsNullOrEmpty(textKey))
        {
            var localizedText = LanguageManager.Instance.GetStringByKey(textKey);
            // If lookup returns null or empty, the serialized text is kept, so a missing key does
            // not blank the label.
            if (!string.IsNullOrEmpty(localizedText))
            {
                text = localizedText;
            }
        }
    }

    private static TMP_FontAsset gameFont = null;
}

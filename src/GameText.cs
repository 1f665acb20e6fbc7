/*
 * A Unity UI Text that, on Awake, picks a font based on the current language and keeps it in a
 * static field shared by every instance. If textKey is set, it then replaces its text with the
 * localized string for that key. Reading LanguageManager.Instance here creates and initializes the
 * language manager on first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameText : Text
{
    public GameText()
    {
    }

    [SerializeField]
    public string textKey = string.Empty;

    protected override void Awake()
    {
        base.Awake();
        // The font is loaded only once per run. Later GameText instances reuse it even if the
        // language changes afterwards.
        if (gameFont == null)
        {
            if (LanguageManager.Instance.CurrentLanguage == LanguageManager.GameLanguage.English)
            {
                gameFont = Resources.Load<Font>("Fonts/CALIBRI");
            }

            else
            {
                gameFont = Resources.Load<Font>("Fonts/IRAN_SANS");
            }
        }

        // If the resource load failed, the font set in the inspector is left as it is.
        if (gameFont != null)
        {
            font = gameFont;
        }

        if (!string.IsNullOrEmpty(textKey))
        {
            var localizedText = LanguageManager.Instance.GetStringByKey(textKey);
            // A null result (no text table loaded) or an empty one (key not found) leaves the
            // inspector text unchanged.
            if (!string.IsNullOrEmpty(localizedText))
            {
                this.SetTextAndWrap(localizedText, false, false);
            }
        }
    }

    private static Font gameFont = null;
}

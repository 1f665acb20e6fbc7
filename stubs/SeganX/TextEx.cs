// Stand-in for the SeganX framework's TextEx extension helpers (global namespace); no RTL shaping or wrapping here.
using UnityEngine.UI;

public static class TextEx
{
    public static void SetTextAndWrap(this Text text, string value, bool autoRtl, bool wrap)
    {
        text.text = value;
    }
}

using SeganX;
using UnityEngine.UI;

/// <summary>
/// A message with one button; onClose (may be null) runs when it closes.
/// </summary>
public class Popup_Message : GameState
{
    public Text messageText;

    System.Action onClose;

    public Popup_Message Setup(System.Action onClose, string message)
    {
        this.onClose = onClose;
        messageText.text = message;
        return this;
    }

    public void OkButton()
    {
        Back();
    }

    public override void Back()
    {
        base.Back();
        var callback = onClose;
        onClose = null;
        if (callback != null)
            callback();
    }
}

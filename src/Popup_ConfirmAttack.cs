/*
 * Asks the player to confirm with one of two choices. Setup plays a sound, shows the message and
 * stores optional callbacks. Each button then runs its callback and closes the popup.
 */
using SeganX;
using UnityEngine;
using UnityEngine.UI;

public class Popup_ConfirmAttack : GameState
{
    public Text popupText;

    private System.Action okCallback;
    private System.Action attackCallback;

    public Popup_ConfirmAttack Setup(System.Action okCallback = null, System.Action attackCallback = null, string message = "")
    {
        SFXManager.Instance.PlayPopUpSound();
        popupText.text = TextManager.Instance.GetPersianTextWithEnter(message, 30);
        this.okCallback = okCallback;
        this.attackCallback = attackCallback;

        return this;
    }

    public override void Back()
    {
        base.Back();
    }

    public void AttackButton()
    {
        SFXManager.Instance.PlaySelectSound();
        // The callback is skipped when null and runs before Back, while the popup is still open.
        this.attackCallback?.Invoke();
        Back();
    }
    
    public void OkButton()
    {
        SFXManager.Instance.PlaySelectSound();
        this.okCallback?.Invoke();
        Back();
    }
}

using System;
using SeganX;
using UnityEngine.UI;

/// <summary>
/// Shows the unit of a level reached for the first time. While it is open ForceDisableAction
/// closes it.
/// </summary>
public class Popup_NewItem : GameState
{
    public static Action ForceDisableAction;

    public Text nameText;

    void Awake()
    {
        ForceDisableAction = Back;
    }

    public Popup_NewItem Setup(int level)
    {
        nameText.text = gameManager.unitConfigs[level].unitName;
        return this;
    }

    void OnDestroy()
    {
        if (ForceDisableAction != null && ReferenceEquals(ForceDisableAction.Target, this))
            ForceDisableAction = null;
    }
}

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
    public int level;

    void Awake()
    {
        ForceDisableAction = Back;
    }

    public Popup_NewItem Setup(int level)
    {
        this.level = level;
        var configs = gameManager.unitConfigs;
        if (nameText != null && level >= 0 && level < configs.Length)
            nameText.text = configs[level].unitName;
        return this;
    }

    public override void Back()
    {
        ForceDisableAction = null;
        base.Back();
    }

    void OnDestroy()
    {
        if (ForceDisableAction != null && ReferenceEquals(ForceDisableAction.Target, this))
            ForceDisableAction = null;
    }
}

using System;

/// <summary>
/// One tutorial step (TutorialConfigurer.steps). datas means what the state says: tile indices, a
/// unit argument or seconds.
/// </summary>
[Serializable]
public class Tutorial
{
    public string id = string.Empty;
    public TutorialState state;
    public int tut_state;
    public int tut_funel;
    public int[] datas = new int[0];
    public string message = string.Empty;

    public bool isCheckpoint;
    public bool isGoNextLevelWithButton;
    public bool isShowShopButtonObject;
    public bool isShowAttackButtonObject;
    public bool isShowDoubleCoinButtonObject;
    public bool isUpMessage;
    public bool isMessageAnim;

    public bool hasTransparentert;
    public float transparenterWidth;
    public float transparenterHeight;
}

using UnityEngine;

/// <summary>
/// The tap button that makes new level-0 units on free tiles.
/// </summary>
public class Tapper : Base
{
    // Rule: a unit comes every tapsPerUnit taps.
    public int tapsPerUnit = 1;
    public bool isWaitForCreateNewItemInShop;
    public int tapValue;

    public State_InGame state;

    /// <summary>
    /// The player's tap. While the tutorial runs, taps count only when a step waits for the
    /// player to make units (isWaitForCreateNewItemInShop).
    /// </summary>
    public void Tap()
    {
        if (!StateManager.Instance.GetIsFinishedTutorial() && !isWaitForCreateNewItemInShop)
            return;
        SetTapValue(tapValue + 1);
    }

    /// <summary>
    /// Sets the taps counted so far; at tapsPerUnit a level-0 unit is placed on a free tile.
    /// </summary>
    public void SetTapValue(int value)
    {
        tapValue = value;
        if (tapValue < tapsPerUnit)
            return;
        var tile = gameManager.boardModel.GetFreeTile();
        if (tile == null)
            return;
        tapValue = 0;
        state.unitManager.GenerateUnit(tile, 0, false, BoxType.Normal);
    }
}

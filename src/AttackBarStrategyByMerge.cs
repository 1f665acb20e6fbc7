/*
 * Fills the attack bar by mergeScore on each board merge, capped at the maximum. A saved active
 * attack button restores a full bar on setup, and each finished attack raises the bar's maximum by
 * addedValueToMaxAfterAttack.
 */
using UnityEngine;

public class AttackBarStrategyByMerge : AttackBarStrategy
{
    public int mergeScore;
    public int addedValueToMaxAfterAttack;

    protected override void InternalSetup()
    {
        // The merge arguments are discarded, so every merge adds the same score whatever its level
        // or tiles.
        gameManager.boardModel.RegisterMergeEvent((level, startTileId, endTileId) => OnMerge());

        if (StateManager.Instance.GetIsAttackButtonActive())
        {
            StateManager.Instance.SetIsAttackButtonActive(true);
            SetValueToMax();
        }
        else
        {
            SetStarterValue();
        }
    }

    public void OnMerge()
    {
        AddValue(mergeScore);
        if (GetCurrentValue() >= GetMaxValue())
        {
            SetValueToMax();
        }
        CheckFullfillButton();
    }

    public override void AttackFinished()
    {
        // The limit is raised before the base handling runs.
        AddMaxValueLimit(addedValueToMaxAfterAttack);
        base.AttackFinished();
    }
}

/*
 * Fills the attack bar with time. On setup, the seconds elapsed while away are credited at once. A
 * coroutine then adds one point per second until the bar reaches its maximum. If the saved state
 * says the button was active, or time away already fills the bar, the bar is set to max directly.
 * Completing the countdown propagates AttackButtonActivatedEvent and stores the button as active
 * in StateManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Draradex;

public class AttackBarStrategyByTime : AttackBarStrategy
{
    protected override void InternalSetup()
    {
        base.InternalSetup();
        if (StateManager.Instance.GetIsAttackButtonActive())
        {
            StateManager.Instance.SetIsAttackButtonActive(true);
            SetValueToMax();
        }
        else
        {
            var secondsAway = attackManager.GetDeltaOpenedTime();
            // For example, current 10, 30 seconds away, max 60: 40 < 60, so the bar starts at 40
            // and the coroutine counts the remaining 20 seconds.
            if (GetCurrentValue() + secondsAway < GetMaxValue())
            {
                SetStarterValue(GetCurrentValue() + (int)secondsAway);
            }
            else
            {
                CommonServices.EventManager().Propagate(new AttackButtonActivatedEvent(), this);
                attackManager.x2CoinObject.SetActive(true);
                SetValueToMax();
            }
        }
    }

    protected override void InternalSetStarterValue(int val)
    {
        base.InternalSetStarterValue(val);
        StartCoroutine(IEnableUnlockAttack(GetMaxValue() - val));
        CheckFullfillButton();
    }

    public IEnumerator IEnableUnlockAttack(int remainingSeconds)
    {
        StateManager.Instance.SetIsAttackButtonActive(false);

        attackManager.isAttackFullfill = true;
        // Clearing attackManager.isAttackFullfill elsewhere ends the count early: the bar is still
        // set to max below, but no activation event is sent.
        while ((remainingSeconds > 0) && attackManager.isAttackFullfill)
        {
            yield return new WaitForSeconds(1f);
            AddValue(1);
            remainingSeconds--;
            CheckFullfillButton();
        }

        if (remainingSeconds < 1)
        {
            CommonServices.EventManager().Propagate(new AttackButtonActivatedEvent(), this);
        }
        SetValueToMax();
        CheckFullfillButton();
        attackManager.isAttackFullfill = false;
        SetFullFillState(false);
        StateManager.Instance.SetIsAttackButtonActive(true);
    }
}

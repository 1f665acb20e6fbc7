/*
 * Tracks an attack bar's fill value and saves it as JSON in PlayerPrefsEx under one key. Every
 * value change sets the attack button's active flag in StateManager and raises events. Setup must
 * run first: it applies configuration, loads the saved data, stores the AttackManager, runs the
 * subclass hook and subscribes SaveData to FinishManager.SaveData. The maximum is baseMaxValue
 * plus a saved extra amount. The fullfill button is offered only between half and full.
 */
using System;
using SeganX;
using UnityEngine;
using Draradex.Foundation;
using Draradex.Foundation.Unity;

public abstract class AttackBarStrategy : Base
{
    public System.Action MaxValueReachedEvent = delegate { };
    public Action<int> SetValueEvent = delegate { };
    public Action<int> SetStarterValueEvent = delegate { };
    protected AttackManager attackManager;
    protected AttackData data;
    protected bool canFullfill = false;
    public int baseMaxValue;
    public int minimumFullfillLevel;

	/// <summary>
	/// Data is loaded before InternalSetup runs, so subclass setup code sees the saved values.
	/// attackManager is also assigned before that hook, and SetFullFillState depends on it.
	/// </summary>
	public AttackBarStrategy Setup(AttackManager attackManager)
    {
        CommonServices.ConfigurationManager().Configure(this);
        LoadData();
        this.attackManager = attackManager;
        InternalSetup();
        FinishManager.SaveData += SaveData; 
        return this;
    }

    public void LoadData()
    {
        data = JsonUtility.FromJson<AttackData>(PlayerPrefsEx.GetString("AttackDataEx", null));
        // If the parse gives no object, a fresh AttackData is used so later reads of data never
        // see null.
        if (data == null)
            data = new AttackData();
    }
    
    protected virtual void InternalSetup()
    { }

    public void AddValue(int val)
    {
        SetValue(data.currentValue + val);
    }

    public bool IsAttackReady()
    {
        return data.currentValue >= GetMaxValue();
    }

    public int GetCurrentValue()
    {
        return data.currentValue;
    }

    public int GetMaxValue()
    {
        return baseMaxValue + data.addedValueToMax;
    }

    public void SetValueToMax()
    {
        SetValue(GetMaxValue());
    }

    protected virtual void InternalSetStarterValue(int val)
    { }

    /// <summary>
    /// The order is: store the value and update the button, then run the subclass hook, then notify
    /// listeners.
    /// </summary>
    public void SetStarterValue(int val)
    {
        SetValue(val);
        InternalSetStarterValue(val);
        SetStarterValueEvent(val);
    }

    public void SetStarterValue()
    {
        SetStarterValue(data.currentValue);
    }

    /// <summary>
    /// The value is not clamped, so it can go past the maximum. MaxValueReachedEvent fires on every
    /// set at or above the maximum, not just when the value first crosses it.
    /// </summary>
    public void SetValue(int val)
    {
        data.currentValue = val;
        if (data.currentValue >= GetMaxValue())
        {
            StateManager.Instance.SetIsAttackButtonActive(true);
            MaxValueReachedEvent();
        }
        else
        {
            StateManager.Instance.SetIsAttackButtonActive(false);
        }
        SetValueEvent(val);
    }

    public void SaveData()
    {
        PlayerPrefsEx.SetString("AttackDataEx", JsonUtility.ToJson(data));
    }

    public void AddMaxValueLimit(int val)
    {
        // The button state is not refreshed here. A new maximum only takes effect on the next
        // SetValue.
        data.addedValueToMax += val;
    }

    public virtual void AttackFinished()
    {
        SetStarterValue(0);
    }

    public void CheckFullfillButton()
    {
        if (!StateManager.Instance.GetIsFinishedTutorial())
            return;
        // The half uses integer division. With a maximum of 11, 11/2 = 5, so values 6 to 10 show
        // the button, while 5 and 11 do not. The button also stays hidden while the attack button
        // is active.
        if (GetCurrentValue() > ((GetMaxValue()) / 2) && GetCurrentValue() < GetMaxValue() && !StateManager.Instance.GetIsAttackButtonActive())
            SetFullFillState(true);
        else
            SetFullFillState(false);
    }

    protected void SetFullFillState(bool state)
    {
        attackManager.SetFullfillButtonState(state);
        canFullfill = state;
    }

    public bool CanFullFill()
    {
        return canFullfill;
    }

    public bool CanFullfillByLevel()
    {
        if (UserSystem.Instance.GetLevel() >= minimumFullfillLevel)
            return true;
        else
            return false;
    }
}

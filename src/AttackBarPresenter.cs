/*
 * Drives the attack button's fill bar, label and glow from an AttackBarStrategy. Setup stores the
 * strategy and subscribes to its value, starter-value and max-reached events. It picks a countdown
 * handler when the strategy is AttackBarStrategyByTime and a count handler otherwise, then renders
 * the current value once. If an attack is already ready, it applies the ready visuals at once.
 * Every handler reads the stored strategy, so Setup must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackBarPresenter : Base
{
    public GameObject fullfillAtackButtonObject;
    public Text remainedTimeText;
    public Image remainedBarImage;


    public GameObject textObject;
    public GameObject imageObject;

    public Image attackFillerImage;
    #region Normal UI Varibales 

    public BoldAnimation attackButtonBoldAnimation;

    #endregion

    public Image attackButtonImage;
    public Text attackButtonText;

    /// <summary>
    /// Set only by Setup and read by every handler below.
    /// </summary>
    private AttackBarStrategy attackBarStrategy;

    public AttackBarPresenter Setup(AttackBarStrategy attackBarStrategy)
    {
        this.attackBarStrategy = attackBarStrategy;

        if (attackBarStrategy is AttackBarStrategyByTime)
        {
            // The merge branch below also binds the starter event to SetStarterValue,
            // because it only toggles the glow against the max value.
            attackBarStrategy.SetValueEvent += SetValueByTime;
            attackBarStrategy.SetStarterValueEvent += SetStarterValue;

            // Draws the bar from the strategy's current value now, rather than waiting for the
            // first event.
            SetValueByTime(attackBarStrategy.GetCurrentValue());
        }
        else
        {
            attackBarStrategy.SetValueEvent += SetValueByMerge;
            attackBarStrategy.SetStarterValueEvent += SetStarterValue;

            SetValueByMerge(attackBarStrategy.GetCurrentValue());
        }

        attackBarStrategy.MaxValueReachedEvent += OnMaxValueReached;

        // Subscribing alone would not change a bar that is already full, so the ready visuals are
        // applied directly here.
        if (attackBarStrategy.IsAttackReady())
        {
            OnMaxValueReached();
        }

        return this;
    }

    private void SetStarterValue(int val)
    {
        // With max 10, a value of 9 turns the glow off and a value of 10 turns it on.
        if (val < attackBarStrategy.GetMaxValue())
        {
            attackButtonBoldAnimation.DisableBolding();
        }
        else
        {
            attackButtonBoldAnimation.EnableBoldAnimation();
        }
    }

    private void SetValueByMerge(int val)
    {
        if (!attackBarStrategy.IsAttackReady())
        {
            // While not ready, the label reads the wrapped ATTACK text over a count such as
            // "3/10".
            attackButtonText.text = TextManager.Instance.GetPersianTextWithEnter(LanguageManager.Instance.GetStringByKey("ATTACK"), 6) 
            + "\n" + attackBarStrategy.GetCurrentValue().ToString() + "/" + attackBarStrategy.GetMaxValue();
        }
        if (attackBarStrategy.CanFullFill())
        {
            attackFillerImage.fillAmount = 1;
        }
        else
        {
            // The float cast avoids integer division, so 3 of 10 fills 0.3 rather than 0.
            attackFillerImage.fillAmount = (float)val / attackBarStrategy.GetMaxValue();
        }
    }

    void OnMaxValueReached()
    {
        attackFillerImage.fillAmount = 1;
        attackButtonBoldAnimation.EnableBoldAnimation();
        // Besides the visuals, this marks the attack button active in the shared state.
        StateManager.Instance.SetIsAttackButtonActive(true);
        attackButtonText.text = TextManager.Instance.GetPersianTextWithEnter(LanguageManager.Instance.GetStringByKey("ATTACK"), 10);
    }

    private void SetValueByTime(int val)
    {
        // With max 300 and val 120, this gives 180 seconds, which is formatted as a countdown.
        var remainingSeconds = attackBarStrategy.GetMaxValue() - val;

        // Once an attack is ready the label set by OnMaxValueReached is kept.
        if (!attackBarStrategy.IsAttackReady())
        {
            attackButtonText.text = TextManager.Instance.GetPersianTextWithEnter(LanguageManager.Instance.GetStringByKey("ATTACK"), 6) 
            + "\n" + UtilitySystem.ConvertSecondToFormatedTime(remainingSeconds) ;
        }
        if (attackBarStrategy.CanFullFill())
        {
            attackFillerImage.fillAmount = 1;
        }
        else
        {
            attackFillerImage.fillAmount = (float)val / attackBarStrategy.GetMaxValue();
        }
    }
}

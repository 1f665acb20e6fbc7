using System;
using System.Globalization;
using Keiwando.BigInteger;
using UnityEngine;
using UnityEngine.UI;
using Draradex;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;

/// <summary>
/// The attack button and the attack on the current boss. The bar is the strategy the prefab holds
/// (AttackBarStrategyByTime or ByMerge), drawn by the AttackBarPresenter.
/// </summary>
public class AttackManager : Base
{
    public const int FullfillAttackAdIndex = 10;
    public const int DoubleAttackRewardAdIndex = 12;

    public GameObject attackButtonObject;
    public Image attackButtonImage;
    public GameObject x2CoinObject;
    public GameObject fullfillButtonObject;
    public bool isAttackFullfill;

    public AttackBarStrategy strategy;
    public AttackBarPresenter presenter;

    public State_InGame state;
    bool isAttacking;

    public AttackManager Setup(State_InGame state)
    {
        this.state = state;
        strategy.Setup(this);
        presenter.Setup(strategy);
        return this;
    }

    /// <summary>
    /// Seconds since the game was last left (0 when it never was).
    /// </summary>
    public float GetDeltaOpenedTime()
    {
        double seconds = (DateTime.Now - StateManager.Instance.GetLastExitTime()).TotalSeconds;
        return seconds > 0 ? (float)seconds : 0;
    }

    public void SetFullfillButtonState(bool active)
    {
        fullfillButtonObject.SetActive(active);
    }

    public int GetAttackBarValue()
    {
        return strategy.GetCurrentValue();
    }

    /// <summary>
    /// The fullfill button (shown by the strategy's CheckFullfillButton): a rewarded ad
    /// (FullfillAttack), when its cooldown is not running, fills the bar at once
    /// (AttackFullfilledByAdEvent) and starts the cooldown.
    /// </summary>
    public void FullfillButton()
    {
        var ads = AdManager.Instance;
        if (!strategy.CanFullFill() || !strategy.CanFullfillByLevel() || !ads.IsAdReady(ads.fullfillDatabaseString))
            return;
        ServiceLocator.Find<AdvertismentPlayer>().RequestAd(FullfillAttackAdIndex, () =>
        {
            ads.StartCooldown(ads.fullfillPeriodTime, ads.fullfillDatabaseString);
            isAttackFullfill = false;
            strategy.SetValueToMax();
            strategy.CheckFullfillButton();
            CommonServices.EventManager().Propagate(new AttackFullfilledByAdEvent(), this);
        }, reason => { });
    }

    /// <summary>
    /// When the bar is full: askFirst opens the confirm popup, otherwise attacks the current boss:
    /// damage = produce rate x attackTime against its remaining HP, and shows the war report.
    /// </summary>
    public void AttackButtonCallback(bool askFirst)
    {
        if (askFirst)
        {
            if (strategy.IsAttackReady())
                gameManager.OpenPopup<Popup_ConfirmAttack>().Setup(null, () => AttackButtonCallback(false), LanguageManager.Instance.GetStringByKey("ATTACK_CONFIRM"));
            return;
        }
        if (isAttacking || !strategy.IsAttackReady())
            return;
        isAttacking = true;

        var configs = gameManager.bossConfigs;
        int bossIndex = Mathf.Clamp(StateManager.Instance.GetCurrentBoss(), 0, configs.Length - 1);
        BossConfig boss = configs[bossIndex];
        BigInteger fullHp = BigInteger.Parse(boss.hp);
        BigInteger hp = StateManager.Instance.GetBossRemainingHP();
        // Rule: a boss with no saved remaining HP (none, zero or more than its full HP) is at full HP.
        if (hp <= 0 || hp > fullHp)
            hp = fullHp;

        long rateValue = state.unitManager.ProduceRateValue();
        int rate = (int)Math.Min(rateValue, int.MaxValue);
        CommonServices.EventManager().Propagate(new AttackStartedByAttackButtonEvent(rate), this);

        // Rule: damage = produce rate x attackTime seconds.
        BigInteger damage = (BigInteger)rateValue * StateManager.Instance.GameConfig().attackTime;
        BigInteger remaining = hp - damage;
        bool isWin = remaining <= 0;
        if (isWin)
            remaining = 0;

        float firstFraction = Fraction(hp, fullHp);
        float finalFraction = Fraction(remaining, fullHp);
        string rewardString = "0";
        BigInteger rewardOrHP;
        Action doubleReward = null;
        if (isWin)
        {
            // Rule: a kill pays the boss's reward and brings the next boss (the last one stays).
            BigInteger reward = BigInteger.Parse(boss.reward);
            UserSystem.Instance.AddCurrency(reward);
            StateManager.Instance.SetLastEnemyReward(reward);
            int next = Math.Min(bossIndex + 1, configs.Length - 1);
            StateManager.Instance.SetCurrentBoss(next);
            StateManager.Instance.SetBossRemainingHP(BigInteger.Parse(configs[next].hp));
            rewardString = reward.ToString();
            rewardOrHP = reward;
            // The war report's double button: a rewarded ad pays the reward once more.
            doubleReward = () => ServiceLocator.Find<AdvertismentPlayer>().RequestAd(DoubleAttackRewardAdIndex, () => UserSystem.Instance.AddCurrency(reward), reason => { });
        }
        else
        {
            StateManager.Instance.SetBossRemainingHP(remaining);
            rewardOrHP = remaining;
        }

        var result = isWin ? AttackResult.Win : AttackResult.Lose;
        gameManager.OpenPopup<Popup_WarReport>().Setup(firstFraction, finalFraction, boss.bossName, doubleReward,
            damage.ToString(), rewardString, null,
            () => OnAttackFinished(result, bossIndex, rate, rewardOrHP),
            remaining.ToString() + "/" + fullHp.ToString(), bossIndex);
    }

    void OnAttackFinished(AttackResult result, int bossIndex, int rate, BigInteger rewardOrHP)
    {
        isAttacking = false;
        Time.timeScale = 1f;
        x2CoinObject.SetActive(false);
        strategy.AttackFinished();
        CommonServices.EventManager().Propagate(new AttackFinishedEvent(result, bossIndex, rate, rewardOrHP, false), this);
        ServiceLocator.Find<IntrestitialAdvertismentPolicyManager>().TryShowAttackIntrestitalAd();
    }

    static float Fraction(BigInteger part, BigInteger whole)
    {
        double wholeValue = double.Parse(whole.ToString(), CultureInfo.InvariantCulture);
        if (wholeValue <= 0)
            return 0;
        double partValue = double.Parse(part.ToString(), CultureInfo.InvariantCulture);
        return Mathf.Clamp((float)(partValue / wholeValue), 0f, 1f);
    }
}

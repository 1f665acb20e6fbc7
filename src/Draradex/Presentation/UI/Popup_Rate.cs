/*
 * Shows a rate prompt that offers a coin reward. Setup announces the opening with an event, stores
 * the amount and the rate callback, and fills both texts. Closing by phone back or by the close
 * button sends a RateClosedEvent tagged with the matching closing type. RateButton passes
 * OnRewarded to the supplied rate function as its completion callback.
 */
using Keiwando.BigInteger;
using SeganX;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Draradex.Presentation.UI
{
    public class Popup_Rate : GameState
    {
        public Action<Action> RateFunction;

        public Text detailText;
        public Text rewardText;
        BigInteger rewardAmount;

        public Popup_Rate Setup(BigInteger rewardAmount, Action<Action> RateFunction)
        {
            CommonServices.EventManager().Propagate(new RateOpenedEvent(), this);

            this.rewardAmount = rewardAmount;
            this.RateFunction = RateFunction;
            // The "%d" in the localized text is replaced with the amount in metric form before the
            // text is wrapped.
            detailText.text = TextManager.Instance.GetPersianTextWithEnter(LanguageManager.Instance.GetStringByKey("RATE_TEXT").Replace("%d", UtilitySystem.GetCurrencyWithMetric(rewardAmount)), 30);
            rewardText.text = UtilitySystem.GetFormattedCurrency(rewardAmount);

            return this;
        }

        /// <summary>
        /// The phone back path reports Phone, while BackButton reports Normal.
        /// </summary>
        public override void Back()
        {
            CommonServices.EventManager().Propagate(new RateClosedEvent(PopupClosingType.Phone), this);
            base.Back();
        }

        public void BackButton()
        {
            CommonServices.EventManager().Propagate(new RateClosedEvent(PopupClosingType.Normal), this);
            base.Back();
        }

        public void RateButton()
        {
            // Setup must run first, or RateFunction is null here.
            RateFunction(OnRewarded);
        }

        void OnRewarded()
        {
            // This calls base.Back directly, so the reward path sends no RateClosedEvent.
            base.Back();

            var popup = Base.gameManager.OpenPopup<Popup_Message>();
            var message = LanguageManager.Instance.GetStringByKey("ADD_COIN").Replace("%d", UtilitySystem.GetCurrencyWithMetric(rewardAmount));
            popup.Setup(null, message);
        }
    }
}

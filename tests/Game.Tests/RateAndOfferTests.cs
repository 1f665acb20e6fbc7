/*
 * Tests the one-time rating reward and the timed special offer discount in a running test game.
 * The rating test presses the game's buttons and checks coins, store requests, the event and the
 * message, then checks that nothing repeats, also after a restart. The offer test restarts offline
 * several times through StartAgain, which shortens the offer timings, and simulates elapsed time
 * by moving the saved activation time back before advancing the engine clock.
 */
using System;
using System.Linq;
using SeganX;
using UnityEngine;
using Xunit;
using Draradex.Data.Configuration;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Presentation.UI;

namespace Game.Tests
{
    public class RateAndOfferTests
    {
        [Fact]
        public void RatingAddsCoinsOnceAndIsRememberedAfterARestart()
        {
            TestGame.NewDevice();
            TestGame.Start();
            // Clears recorded store requests so the single "GooglePlay" entry comes from this
            // rating.
            AppStore.RatingRequests.Clear();
            var game = TestGame.InGame();
            // A level 2 unit makes the production rate, and so the reward of coefficient times
            // rate, non-zero.
            game.unitManager.GenerateUnit(game.boardModel.GetFreeTile(), 2, false, BoxType.Normal);
            var recorder = EventRecorder.Register();
            var coins = UserSystem.Instance.GetCurrency();
            var reward = Resources.Load<RateRewardConfigurer>("Configurations/RateRewardConfigurer").coefficient * game.unitManager.GetRealProduceRate();

            game.RateButton();
            ((Popup_Rate)Base.gameManager.CurrentPopup).RateButton();

            Assert.Equal(coins + reward, UserSystem.Instance.GetCurrency());
            Assert.Equal(new[] { "GooglePlay" }, AppStore.RatingRequests);
            Assert.Equal(reward, Assert.Single(recorder.Of<RateSuccessFullEvent>()).amount);
            var message = (Popup_Message)Base.gameManager.CurrentPopup;
            // Unlike the invitation message, this one formats the amount with
            // GetCurrencyWithMetric.
            Assert.Equal(LanguageManager.Instance.GetStringByKey("ADD_COIN").Replace("%d", UtilitySystem.GetCurrencyWithMetric(reward)), message.messageText.text);
            message.OkButton();
            Assert.IsNotType<Popup_Rate>(Base.gameManager.CurrentPopup);

            // A second manager asking again must not reward: its callback throws if called, the
            // balance must stay and no second store request may be made.
            new RateRewardManager(game.unitManager.GetRealProduceRate).RequestRate(() => throw new InvalidOperationException("rewarded twice"));
            Assert.Equal(coins + reward, UserSystem.Instance.GetCurrency());
            Assert.Single(AppStore.RatingRequests);

            TestGame.Restart();
            // After a restart the rate button must no longer open the rating popup.
            TestGame.InGame().RateButton();
            Assert.IsNotType<Popup_Rate>(Base.gameManager.CurrentPopup);
        }

        /// <summary>
        /// Quits (the game saves) and starts again offline (asset balance: the shop opens at level 1) with small offer timings.
        /// </summary>
        static void StartAgain(int minimumPlayingTime, Action whileClosed = null)
        {
            // whileClosed runs before the timings are set, so a test can write saved data the
            // restarted game loads. With these values an offer is on for 60 s, then off for 120 s.
            TestGame.Restart(TestGame.ClosedUrl(), () =>
            {
                whileClosed?.Invoke();
                var offer = Resources.Load<SpecialOfferPolicyConfigurer>("Configurations/SpecialOfferPolicyConfigurer");
                offer.minimumPlayingTime = minimumPlayingTime;
                offer.minimumSessionTime = 0;
                offer.activePeriod = 60;
                offer.deactivePeriod = 120;
            });
        }

        static bool Discount()
        {
            return ServiceLocator.Find<PurchaseManager>().IsDiscountActive();
        }

        static void MoveOfferStartBack(int seconds)
        {
            var data = ServiceLocator.Find<SpecialOfferPolicyManager>().Data;
            // The time is kept as a string, so it is parsed and formatted again with the current
            // culture.
            data.lastActivatedTime = DateTime.Parse(data.lastActivatedTime).AddSeconds(-seconds).ToString();
        }

        [Fact]
        public void SpecialOfferWaitsForTimeAndSessionsThenCyclesAndIsRebuiltAfterARestart()
        {
            TestGame.NewDevice();
            // The first two offline sessions show no discount, even the one with no playing-time
            // requirement; the third does.
            StartAgain(0);
            Assert.False(Discount());
            StartAgain(3600);
            Assert.False(Discount());
            StartAgain(0);
            Assert.True(Discount());

            // The phases follow the time since the first activation: moving it back stands for time passing.
            var recorder = EventRecorder.Register();
            // Keeps only activation and expiry events, written as "on" and "off" in the order they
            // were raised.
            Func<string> phases = () => string.Join(" ", recorder.events.Select(e => e is SpecialOfferActivatedEvent ? "on" : e is SpecialOfferExpiredEvent ? "off" : null).Where(e => e != null));
            // 61 s back passes the 60 s active period, so one engine second later the discount is
            // off.
            MoveOfferStartBack(61);
            UnityEngine.Engine.Run(1.1f);
            Assert.False(Discount());
            UnityEngine.Engine.Run(120);
            Assert.Equal("off", phases());
            MoveOfferStartBack(120);
            UnityEngine.Engine.Run(1.1f);
            Assert.True(Discount());
            MoveOfferStartBack(60);
            UnityEngine.Engine.Run(61);
            Assert.False(Discount());
            MoveOfferStartBack(120);
            UnityEngine.Engine.Run(1.1f);
            Assert.True(Discount());
            Assert.Equal("off on off on", phases());

            // An offer already running stays on after a restart even though an hour of play has
            // not passed.
            StartAgain(3600);
            Assert.True(Discount());
            // As if the player came back 61 s after the offer started: the active period is over.
            StartAgain(3600, () => PlayerPrefsEx.SetString("PackShopPolicyDataEx", JsonUtility.ToJson(
                new PackShopPolicyData { isInitializedPackDiscount = true, lastActivatedTime = DateTime.Now.AddSeconds(-61).ToString() })));
            Assert.False(Discount());
        }
    }
}

/*
 * Checks the ad flow of the started game: how the chained ad networks are tried for a request, how
 * a cancel is handed to the caller, the shop interstitial's minimum level and cooldown, how a
 * bought ad removal stops interstitials, and how the rewarded-ad cooldowns end. Most tests edit a
 * configuration asset after TestGame.NewDevice and before TestGame.Start, so the game that starts
 * reads the edited values. Events are counted through an EventRecorder that is registered after
 * the start. xUnit builds a new instance for each test and calls Dispose afterwards, and Dispose
 * empties the recorded store purchases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Draradex;
using Draradex.Data.Configuration;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;

namespace Game.Tests
{
    public class AdTests : IDisposable
    {
        /// <summary>
        /// Ad unit indexes of the attack and shop interstitials, which Requests filters on.
        /// </summary>
        const int AttackInterstitial = 13, ShopInterstitial = 14;

        /// <summary>
        /// Scripted ad player for the composite chain. When answer is null every request succeeds,
        /// otherwise it fails with that reason. asked counts the RequestAd calls, so a test can
        /// prove that the player was never reached.
        /// </summary>
        class PlayerDouble : AdvertismentPlayer
        {
            public AdRequestFailedReason? answer;
            public int asked;

            public void CacheAd(int index) { }
            public void Init() { }
            public bool IsShowingAd() { return false; }
            public string PlayerName() { return "double"; }

            public void RequestAd(int index, Action onSuccess, Action<AdRequestFailedReason> onFailure)
            {
                asked++;
                if (answer == null) onSuccess(); else onFailure(answer.Value);
            }
        }

        /// <summary>
        /// Without this, the ad-removal purchase in one test would still switch off interstitials
        /// in the tests that run after it.
        /// </summary>
        public void Dispose()
        {
            AppStore.PurchasedProducts.Clear();
        }

        /// <summary>
        /// Counts the recorded request-result events that carry the given ad unit index.
        /// </summary>
        static int Requests(EventRecorder events, int unit)
        {
            return events.Of<AdvertismentRequestResultEvent>().Count(e => e.adUnitIndex == unit);
        }

        /// <summary>
        /// Turns the four player and request outcome events into short strings and gives null for
        /// any other event, which the caller filters out, so the expected list ignores unrelated
        /// events.
        /// </summary>
        static string Describe(GameEvent evt)
        {
            switch (evt)
            {
                case AdvertismentPlayerFailedEvent e: return e.playerName + " " + e.failureReason + " " + e.adUnitIndex;
                case AdvertismentPlayerCompletedEvent e: return e.playerName + " completed " + e.adUnitIndex;
                case AdvertismentRequestFailedEvent e: return "request " + e.failureReason + " " + e.adUnitIndex;
                case AdvertismentRequestCompletedEvent e: return "request completed " + e.adUnitIndex;
                default: return null;
            }
        }

        /// <summary>
        /// Starts offline (the assets' values hold) with the shop interstitial at this min level and a 20 s cooldown.
        /// </summary>
        static EventRecorder StartWithShopAd(int minLevel)
        {
            TestGame.NewDevice();
            // Changed on the loaded asset before TestGame.Start, so the policy manager of the new
            // game starts with the changed level and period.
            var policy = Resources.Load<IntrestitialAdvertismentPolicyManagerConfigurer>("Configurations/IntrestitialAdvertismentPolicyManagerConfigurer");
            policy.soldierShopAdMinLevel = minLevel;
            policy.soldierShopAdPeriod = 20;
            TestGame.Start(TestGame.ClosedUrl());
            return EventRecorder.Register();
        }

        [Fact]
        public void TheAdServiceFallsThroughTheNetworksInOrder()
        {
            TestGame.NewDevice();
            // Unit 4 (GiftUpgrade) then exists on Tapsell only, the last network of the chain.
            Resources.Load<AdvertismentConfigurer>("Configurations/AdvertismentConfigurer").ads[3].taplighId = "";
            TestGame.Start();
            var events = EventRecorder.Register();
            var results = new List<string>();
            // Cleared so that only the ads shown in this test are compared.
            AdNetwork.ShownAds.Clear();

            var service = ServiceLocator.Find<AdvertismentPlayer>();
            service.RequestAd(4, () => results.Add("shown"), r => results.Add(r.ToString()));
            service.RequestAd(5, () => results.Add("shown"), r => results.Add(r.ToString()));
            // This is the only other request in the test, and it produces the unit 0 rows at the
            // end of the expected events. Its callbacks are not the ones that fill results.
            new GameObject("Tester").AddComponent<AdvertismentTestCaller>().TestAdvertisment();

            // Unit 4 reaches the network that has it and is shown. For unit 5 every network
            // answers NoAd, so the caller gets NoAd only once, after the whole chain has been
            // tried.
            Assert.Equal(new[] { "shown", "NoAd" }, results);
            Assert.Equal(new[] { "Tapsell 5c1f2a7d0a1b2c0001a00004" }, AdNetwork.ShownAds.Select(a => a.network + " " + a.unitId));
            // For each request the players are tried in chain order, AdMob, then UnityAds, then
            // the last player. A player event comes for every attempt, and one request-level event
            // closes each request, either completed or with the last failure reason.
            Assert.Equal(new[]
            {
                "AdMob NoAd 4", "UnityAds NoAd 4", "Tabligh completed 4", "request completed 4",
                "AdMob NoAd 5", "UnityAds NoAd 5", "Tabligh NoAd 5", "request NoAd 5",
                "AdMob NoAd 0", "UnityAds NoAd 0", "Tabligh NoAd 0", "request NoAd 0",
            }, events.events.Select(Describe).Where(d => d != null));
        }

        [Fact]
        public void APlayerCancelGoesStraightToTheCaller()
        {
            // The started game's networks only answer NoAd, so doubles stand for a player the user cancels.
            var canceling = new PlayerDouble { answer = AdRequestFailedReason.PlayerCanceled };
            var next = new PlayerDouble();
            // The canceling player comes first, so a fall-through would ask the second player.
            var chain = new CompositeAdvertisementPlayer();
            chain.AddPlayer(canceling);
            chain.AddPlayer(next);
            var results = new List<string>();

            chain.RequestAd(1, () => results.Add("shown"), r => results.Add(r.ToString()));

            // PlayerCanceled is not handled like NoAd: the caller receives it at once, and asked
            // staying 0 shows that the chain did not go on to the next player.
            Assert.Equal(new[] { "PlayerCanceled" }, results);
            Assert.Equal(0, next.asked);
        }

        [Fact]
        public void TheShopInterstitialKeepsItsMinLevelAndCooldown()
        {
            // With a minimum level of 2, a shop tap in the fresh game requests no shop
            // interstitial.
            var events = StartWithShopAd(2);
            TestGame.InGame().ShopButton();
            Assert.Equal(0, Requests(events, ShopInterstitial));

            // With level 1 and a 20 s cooldown, the first tap requests an ad. The second tap at 0
            // s and the tap at 19 s fall inside the cooldown, so the count stays at 1.
            events = StartWithShopAd(1);
            TestGame.InGame().ShopButton();
            TestGame.InGame().ShopButton();
            Engine.Run(19);
            TestGame.InGame().ShopButton();
            Assert.Equal(1, Requests(events, ShopInterstitial));

            // 19 + 1.5 = 20.5 s after the first request, which is past the 20 s period, so this
            // tap requests the second ad.
            Engine.Run(1.5f);
            TestGame.InGame().ShopButton();
            Assert.Equal(2, Requests(events, ShopInterstitial));
        }

        [Fact]
        public void ABoughtAdRemovalStopsAttackAndShopInterstitials()
        {
            var events = StartWithShopAd(1);
            var policy = ServiceLocator.Find<IntrestitialAdvertismentPolicyManager>();
            // Before the purchase, the attack interstitial is requested once.
            policy.TryShowAttackIntrestitalAd();
            Assert.Equal(1, Requests(events, AttackInterstitial));

            // Looks up the shop pack whose items include the interstitial removal and records its
            // purchase under the pack id, as a store purchase would.
            var removal = Resources.Load<ShopConfigurer>("Configurations/ShopConfigurer").packs
                .First(p => p.shopItemTypes.Contains(ShopItemType.RemoveAllInterstitialAd));
            AppStore.RecordPurchase(removal.id.ToString());
            policy.TryShowAttackIntrestitalAd();
            TestGame.InGame().ShopButton();

            // After the purchase, neither the attack call nor the shop tap adds a request. The
            // shop ad has minimum level 1 here, so the shop tap would otherwise have asked for
            // one.
            Assert.Equal(1, Requests(events, AttackInterstitial));
            Assert.Equal(0, Requests(events, ShopInterstitial));
        }

        [Fact]
        public void ForcedCooldownsMakeEachRewardedAdReadyAfterItsPeriod()
        {
            // Each rewarded ad gets its own period, 10 s apart, so the ads become ready one by one
            // in the order of keys.
            TestGame.NewDevice();
            var config = Resources.Load<AdManagerConfigurer>("Configurations/AdManagerConfigurer");
            config.x2DamagePeriodTime = 10;
            config.coinPlusPeriodTime = 20;
            config.x2CoinPeriodTime = 30;
            config.fullfillPeriodTime = 40;
            config.freeItemPeriodTime = 50;
            TestGame.Start(TestGame.ClosedUrl());
            var keys = new[] { config.x2DamageDatabaseString, config.coinPlusDatabaseString, config.x2CoinDatabaseString,
                config.fullfillDatabaseString, config.freeItemDatabaseString };

            // Starts every cooldown now, so each ad becomes ready once its own period has passed.
            AdManager.Instance.ForceStartCoroutins();

            // An offset of 5 s puts each check halfway between two period ends, at 5, 15, 25, 35,
            // 45 and 55 s, away from the exact boundaries.
            Engine.Run(5);
            // Runs keys.Length + 1 = 6 checks. At 5 s none is ready, at 15 s only the 10 s one is,
            // and at 55 s all five are. Assert.Equal compares the sequences in order, so the ready
            // keys must be exactly the first 'passed' entries.
            for (int passed = 0; passed <= keys.Length; passed++)
            {
                Assert.Equal(keys.Take(passed), keys.Where(AdManager.Instance.IsAdReady));
                Engine.Run(10);
            }
        }
    }
}

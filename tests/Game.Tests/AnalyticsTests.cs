/*
 * Checks that game events sent through the event manager reach Adjust as the tracked events the
 * analytics expect, with their tokens and callback parameters. Each test starts a fresh device and
 * game. Sent clears the recorded Adjust events, propagates the given events and formats what was
 * tracked. Tracked formats each tracked event as its token followed by sorted " Key=value" pairs.
 * It leaves out the player level and cohort-version pairs, which every event carries and which the
 * first test checks on its own.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using com.adjust.sdk;
using Draradex;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Presentation.UI;

namespace Game.Tests
{
    public class AnalyticsTests
    {
        static void StartGame()
        {
            TestGame.NewDevice();
            TestGame.Start();
        }

        /// <summary>
        /// Propagates the events as the game does; gives each tracked event as "token Key=value ..." (keys sorted,
        /// without the default player level and cohort-version).
        /// </summary>
        static List<string> Sent(params GameEvent[] events)
        {
            Adjust.TrackedEvents.Clear();
            foreach (var evt in events)
            {
                CommonServices.EventManager().Propagate(evt, new object());
            }
            return Tracked();
        }

        static List<string> Tracked()
        {
            // OrderBy sorts the keys, so Component comes before Inventory, Measure and Type
            // whatever order they were added in. An event that has only the two skipped parameters
            // gives its bare token, as in "rmm43t".
            return Adjust.TrackedEvents.Select(e => e.eventToken + string.Concat(e.callbackParameters
                .Where(p => p.Key != "player lvl" && p.Key != "cohort-version")
                .OrderBy(p => p.Key).Select(p => " " + p.Key + "=" + p.Value))).ToList();
        }

        [Fact]
        public void AttackEventsSendStartSourceRewardWinAndLose()
        {
            StartGame();
            // These values show up in the expected parameters: the currency as the grouped
            // "1,234,567", and the raw 1234567 as Component of the attack-start event, next to the
            // produce rate and the price of shop item 2.
            UserSystem.Instance.AddCurrency(1234567);
            StateManager.Instance.SetMaxUnitLevel(2);
            StateManager.Instance.SetCurrentBoss(1);
            var produceRate = TestGame.InGame().unitManager.GetRealProduceRate();
            var price = Base.gameManager.shopItemModels[2].GetCurrentPrice();

            // Four events give five tracked entries in this order. Measure=3 on the last three
            // matches the 3 passed to both finished events, and 700 and 4000 match their fourth
            // arguments.
            Assert.Equal(new[]
            {
                "b8wa7j Coin Inventory=1,234,567 Component=1 Measure=1 Type=normal",
                "n8nl0w Coin Inventory=" + produceRate + " Component=1234567 Measure=" + price + " Type=2",
                "qqqfqd Coin Inventory=1,234,567 Component=1 Measure=3 Type=700",
                "gtr0ao Coin Inventory=1,234,567 Component=1 Measure=3 Type=no skiped",
                "3l8yss Coin Inventory=1,234,567 Component=1 Measure=3 Type=4000",
            }, Sent(new AttackButtonActivatedEvent(), new AttackStartedByAttackButtonEvent(5),
                new AttackFinishedEvent(AttackResult.Win, 3, 5, 700, false),
                new AttackFinishedEvent(AttackResult.Lose, 3, 5, 4000, true)));

            // Adjust.TrackedEvents still holds the five entries from Sent, and each one must carry
            // player level "1" and this cohort string.
            var cohortVersion = "G_" + ServiceLocator.Find<UserCohortAssignmentManager>().AssignedCohortVersion()
                + "_" + ServiceLocator.Find<ServerBalanceInitializer>().BalanceConfigVersion();
            Assert.All(Adjust.TrackedEvents, e =>
            {
                Assert.Equal("1", e.callbackParameters["player lvl"]);
                Assert.Equal(cohortVersion, e.callbackParameters["cohort-version"]);
            });
        }

        [Fact]
        public void AppEventsSendTheCloseTypes()
        {
            StartGame();

            // A pause tracks "minimize" and a canceled close tracks "no". A full close tracks two
            // events, so only their tokens are compared, taken as the text before the first space.
            Assert.Equal(new[] { "vqkboo Type=minimize" }, Sent(new AppPausedEvent()));
            Assert.Equal(new[] { "vqkboo Type=no" }, Sent(new AppClosingCanceledEvent()));
            Assert.Equal(new[] { "vqkboo", "n8nl0w" }, Sent(new AppClosedEvent()).Select(s => s.Split(' ')[0]));
        }

        [Fact]
        public void SettingsEventsSendMusicAndSfxTokensApart()
        {
            StartGame();

            // Music and effects changes use different tokens. A settings close from the phone's
            // back button is tracked as "back phone".
            Assert.Equal(new[] { "rmm43t", "vsq9hs Type=on", "feog58 Type=off", "fnr6dw Type=back phone" },
                Sent(new SettingsOpenedEvent(), new SoundSettingsChangedEvent(SettingsSoundType.Music, SettingsSoundState.On),
                    new SoundSettingsChangedEvent(SettingsSoundType.Effects, SettingsSoundState.Off),
                    new SettingsClosedEvent(PopupClosingType.Phone)));
        }

        [Fact]
        public void InvitationEventsSendTheOutcomeWithTheReward()
        {
            // Six events give six entries in order. The opened and shared events carry no compared
            // parameters, so they appear as bare tokens.
            StartGame();

            // A failure reports the next reward (first a golden tile), a success the reward granted.
            Assert.Equal(new[]
            {
                "u1g3q4",
                "odnz2x Component=GoldTile Measure=1 Type=owned key",
                "odnz2x Component=Coin Measure=300 Type=successful",
                "odnz2x Component=GoldTile Measure=1 Type=max limit",
                "40m7id",
                "pa8xdl Type=close",
            }, Sent(new UserInvitationOpenedEvent(InvitationRewardType.GoldTile),
                new InvitationValidationFailedEvent(0, CodeValidationResult.OwnnedKeyUsed),
                new InvitationRewardedEvent(1, new InvitationReward(InvitationRewardType.Coin, 300)),
                new InvitationFailedByMaxEvent(5), new UserInvitationSharedEvent(1),
                new UserInvitationCloseEvent(PopupClosingType.Normal)));
        }

        [Fact]
        public void RateEventsSendOpenAcceptAndClose()
        {
            StartGame();

            // The accepted rate carries its 500 as Measure, and the close from the phone's back
            // button gives "back phone".
            Assert.Equal(new[] { "zgs1gz", "zbaqju Measure=500", "6k4sd4 Type=back phone" },
                Sent(new RateOpenedEvent(), new RateSuccessFullEvent(500), new RateClosedEvent(PopupClosingType.Phone)));
        }

        [Fact]
        public void AdRequestResultsSendTheUnitNameOfEachPlayerAndRequest()
        {
            StartGame();
            // Cleared so that only the entries of this one request are compared.
            Adjust.TrackedEvents.Clear();

            // AdMob has no unit 1, Unity Ads shows it.
            ServiceLocator.Find<AdvertismentPlayer>().RequestAd(1, () => { }, r => { });
            // The coins gained since the start are sent as Measure. There is one entry per player
            // tried, named by the player, then one for the request, all with unit 1's name
            // Rewarded_1.
            var coins = StateManager.Instance.GetAddedCoinFromStart();
            Assert.Equal(new[]
            {
                "mt18i6 Component=AdMob Measure=" + coins + " Type=Rewarded_1",
                "g0cwkk Component=UnityAds Measure=" + coins + " Type=Rewarded_1",
                "ys4pig Measure=" + coins + " Type=Rewarded_1",
            }, Tracked());

            // A canceled gift upgrade (unit 2) also reports the upgrade; an unknown unit has no name.
            var upgradeLevel = StateManager.Instance.GetUpgradeUnitLevelForAd();
            // Two events give three entries: the canceled unit 2 gives two, and the unknown unit 7
            // gives Measure=-1 with an empty Type.
            Assert.Equal(new[]
            {
                "eqo7oz Measure=" + upgradeLevel + " Type=incomplte",
                "8qrh81 Measure=" + upgradeLevel + " Type=Rewarded_2",
                "e14dbc Measure=-1 Type=",
            }, Sent(new AdvertismentRequestFailedEvent(2, AdRequestFailedReason.PlayerCanceled),
                new AdvertismentRequestFailedEvent(7, AdRequestFailedReason.NoAd)));
        }

        [Fact]
        public void TutorialEventsSendStartStepsMergesAndEnd()
        {
            StartGame();

            // The step event tracks its 4 as Type, and the merge event tracks 2 as Type and 3 as
            // Measure.
            Assert.Equal(new[] { "qp4wr6", "zggvsd Type=4", "fdptrl Measure=3 Type=2", "or3dl9" },
                Sent(new TutorialStartedEvent(), new TutorialStepEvent(4, true), new TutorialMergeEvent(2, 3), new TutorialEndedEvent()));
        }

        [Fact]
        public void RewardAdEventsSendTheirValueAndAFailingOneIsLoggedAndDropped()
        {
            StartGame();
            // Each event tracks its value as Measure and the reward type's readable name as Type.
            Assert.Equal(new[] { "i2lkr6 Measure=3 Type=Gift upgrade", "1uq0z9 Measure=2 Type=1st Royal curier option" },
                Sent(new ShowingAdvertismentEvent(AdvertismentRewardType.GiftUpgrade, 3),
                    new AdvertismentDisabledEvent(AdvertismentRewardType.RoyalCourierFirstOption, 2)));

            // StatValueFor rejects a reward type of None.
            var log = TestGame.Log(() => Assert.Empty(Sent(new ShowingAdvertismentEvent(AdvertismentRewardType.None))));
            Assert.Contains("There was an error in AdjustAnalyticsManager", log);
        }
    }
}

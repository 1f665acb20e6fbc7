/*
 * Drives the attack bar, the attack and the board units through a started game, moving game time
 * forward with Engine.Run. The helpers finish the tutorial by saving state before the start, and
 * they fake time spent away by moving the saved exit time back before a restart. Units are placed
 * on tiles by index or merged on free tiles. An attack is always started through the attack button
 * and the confirm popup. Several checks go through a restart, so they also prove that the bar, the
 * boss HP and the board are kept in the saved state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Draradex;

namespace Game.Tests
{
    /// <summary>
    /// The attack bar, the attack and the units they rest on, through the started game.
    /// </summary>
    public class AttackTests
    {
        static State_InGame StartAfterTutorial()
        {
            TestGame.NewDevice();
            // The flag is saved before TestGame.Start, so the game starts with the tutorial
            // already finished. The fullfill test shows that the fullfill button behaves
            // differently before and after the tutorial.
            var saved = new StateManager();
            saved.SetIsFinishedTutorial(true);
            saved.Save();
            TestGame.Start();
            return TestGame.InGame();
        }

        /// <summary>
        /// Quits, moves the saved exit time the given seconds back, and starts again.
        /// </summary>
        static State_InGame RestartAfter(double secondsAway)
        {
            // The callback runs while the game is closed, so the next start reads the exit time
            // that was moved back.
            TestGame.Restart(whileClosed: () =>
            {
                var saved = new StateManager();
                // With 100 s the time away is longer than the 10 s bar needs, so the bar comes
                // back full.
                saved.SetLastExitTime(DateTime.Now.AddSeconds(-secondsAway));
                saved.Save();
            });
            return TestGame.InGame();
        }

        /// <summary>
        /// Places a unit of the given level on the tile with that index, with the false flag and a
        /// normal box.
        /// </summary>
        static UnitPresenter Generate(State_InGame state, int tile, int level = 0)
        {
            return state.unitManager.GenerateUnit(state.boardModel.tileModels[tile], level, false, BoxType.Normal);
        }

        /// <summary>
        /// Needs two free tiles. Drop returns true only when the two level-0 units merge.
        /// </summary>
        static void Merge(State_InGame state)
        {
            var a = state.unitManager.GenerateUnit(state.boardModel.GetFreeTile(), 0, false, BoxType.Normal);
            var b = state.unitManager.GenerateUnit(state.boardModel.GetFreeTile(), 0, false, BoxType.Normal);
            Assert.True(a.drag.Drop(b.model.tileModel));
        }

        /// <summary>
        /// The localized label that starts the attack button text.
        /// </summary>
        static string Attack()
        {
            return LanguageManager.Instance.GetStringByKey("ATTACK");
        }

        /// <summary>
        /// Attack button -> confirm -> attack; returns the war report.
        /// </summary>
        static Popup_WarReport AttackNow(State_InGame state)
        {
            // Assert.IsType both checks the open popup and casts it, so the test fails if the bar
            // is not ready and no confirm popup opens.
            state.AttackButton();
            Assert.IsType<Popup_ConfirmAttack>(Base.gameManager.CurrentPopup).AttackButton();
            return Assert.IsType<Popup_WarReport>(Base.gameManager.CurrentPopup);
        }

        [Fact]
        public void TimeBarFillsOnePointASecondAndCountsTimeAway()
        {
            var state = StartAfterTutorial();
            // The default strategy is the time bar, which fills one point a second up to 10.
            AttackBarStrategy bar = Assert.IsType<AttackBarStrategyByTime>(state.attackManager.strategy);
            var presenter = state.attackManager.presenter;
            Assert.Equal(10, bar.GetMaxValue());

            // 3.5 s gives 3 whole points, so 7 s are left, shown as "00:07", and the filler is at
            // 3/10 = 0.3 (checked to 3 decimals). A tap on a bar that is not full opens no popup.
            Engine.Run(3.5f);
            Assert.Equal(3, bar.GetCurrentValue());
            Assert.Equal(Attack() + "\n00:07", presenter.attackButtonText.text);
            Assert.Equal(0.3f, presenter.attackFillerImage.fillAmount, 3);
            state.AttackButton();
            Assert.Null(Base.gameManager.CurrentPopup);

            // The saved 3 points plus 4.5 s away give 7. The label shows 10 minus the value, and
            // the value stays at 7 or above, so the remaining time has one digit and the fixed
            // "00:0" prefix fits, for example 7 gives "00:03".
            state = RestartAfter(4.5);
            bar = state.attackManager.strategy;
            // The time away is real time: 4.5 s, plus what the restart itself takes on a busy machine.
            Assert.InRange(bar.GetCurrentValue(), 7, 8);
            Assert.Equal(Attack() + "\n00:0" + (10 - bar.GetCurrentValue()), state.attackManager.presenter.attackButtonText.text);
            Assert.False(bar.IsAttackReady());

            // After a restart the presenter is a new object, so it is read again. A full bar marks
            // the attack button active, shows the double-coin object, drops the countdown from the
            // label, fills the image to 1 and starts the bold animation.
            state = RestartAfter(100);
            bar = state.attackManager.strategy;
            presenter = state.attackManager.presenter;
            Assert.True(bar.IsAttackReady());
            Assert.Equal(10, bar.GetCurrentValue());
            Assert.True(StateManager.Instance.GetIsAttackButtonActive());
            Assert.True(state.attackManager.x2CoinObject.activeSelf);
            Assert.Equal(Attack(), presenter.attackButtonText.text);
            Assert.Equal(1f, presenter.attackFillerImage.fillAmount);
            Assert.True(presenter.attackButtonBoldAnimation.isInBolding);
        }

        [Fact]
        public void MergeBarAddsTheMergeScoreClampsAtTheCapAndRaisesItAfterAnAttack()
        {
            var state = StartAfterTutorial();
            var manager = state.attackManager;
            // The time strategy is destroyed and the merge strategy put in its place. Setup runs
            // again so that the manager works with the new strategy, whose maximum is 5.
            UnityEngine.Object.Destroy(manager.strategy.gameObject);
            manager.strategy = new GameObject("ByMerge").AddComponent<AttackBarStrategyByMerge>();
            manager.Setup(state);
            var bar = manager.strategy;
            Assert.Equal(5, bar.GetMaxValue());

            // Each merge adds one point: 3 merges give "3/5" and a fill of 0.6.
            Merge(state);
            Merge(state);
            Merge(state);
            Assert.Equal(3, bar.GetCurrentValue());
            Assert.Equal(Attack() + "\n3/5", manager.presenter.attackButtonText.text);
            Assert.Equal(0.6f, manager.presenter.attackFillerImage.fillAmount, 3);

            // Three more merges would reach 6, but the value is clamped at 5. When the bar is
            // ready the label loses its count.
            Merge(state);
            Merge(state);
            Merge(state);
            Assert.Equal(5, bar.GetCurrentValue());
            Assert.True(bar.IsAttackReady());
            Assert.Equal(Attack(), manager.presenter.attackButtonText.text);

            // Each attack raises the cap from 5 to 7 and empties the bar, so the label reads "0/7"
            // and the attack button is no longer active.
            AttackNow(state).Back();
            Assert.Equal(7, bar.GetMaxValue());
            Assert.Equal(0, bar.GetCurrentValue());
            Assert.Equal(Attack() + "\n0/7", manager.presenter.attackButtonText.text);
            Assert.False(StateManager.Instance.GetIsAttackButtonActive());
        }

        [Fact]
        public void FullfillButtonShowsOnlyBetweenHalfAndFullAfterTheTutorial()
        {
            // Without a finished tutorial the bar reaches 7 of 10 after 7.5 s, yet the fullfill
            // button stays hidden.
            TestGame.NewDevice();
            TestGame.Start();
            Engine.Run(7.5f);
            Assert.Equal(7, TestGame.InGame().attackManager.GetAttackBarValue());
            Assert.False(TestGame.InGame().attackManager.fullfillButtonObject.activeSelf);

            var state = StartAfterTutorial();
            var manager = state.attackManager;
            // After the tutorial, 5.5 s gives 5 points, exactly half, and the button is still
            // hidden. 2 s later, at 7 points, it shows.
            Engine.Run(5.5f);
            Assert.False(manager.fullfillButtonObject.activeSelf);
            Engine.Run(2f);
            Assert.True(manager.fullfillButtonObject.activeSelf);
            Assert.Equal(1f, manager.presenter.attackFillerImage.fillAmount);

            var events = EventRecorder.Register();
            AdNetwork.ShownAds.Clear();
            // The tap shows one ad, raises one fullfilled event and makes the bar ready at once.
            // With the bar full the button hides, and it stays hidden while time goes on, since
            // the bar is no longer below full.
            manager.FullfillButton();
            Assert.Single(AdNetwork.ShownAds);
            Assert.Single(events.Of<AttackFullfilledByAdEvent>());
            Assert.True(manager.strategy.IsAttackReady());
            Assert.False(manager.fullfillButtonObject.activeSelf);
            Engine.Run(1.5f);
            Assert.Equal(10, manager.GetAttackBarValue());
            Assert.False(manager.fullfillButtonObject.activeSelf);
        }

        [Fact]
        public void AttackPaysTheRewardOnAKillAndKeepsTheRemainingHPOtherwise()
        {
            var state = StartAfterTutorial();
            // One level-0 unit, and 10.5 s for the time bar to fill.
            Generate(state, 0);
            Engine.Run(10.5f);
            var events = EventRecorder.Register();

            // This attack does not kill the boss: 40 HP remain, so the report shows no reward and
            // has no ok callback. The HP handler stays at 1 for the first 0.9 s and then drops to
            // about 0.8.
            var report = AttackNow(state);
            Assert.Equal("40", StateManager.Instance.GetBossRemainingHP().ToString());
            Assert.False(report.rewardObject.activeSelf);
            Assert.Null(report.okCallback);
            Assert.Equal(1f, report.handler.fillAmount);
            Engine.Run(0.9f);
            Assert.Equal(1f, report.handler.fillAmount);
            Engine.Run(1.5f);
            Assert.InRange(report.handler.fillAmount, 0.79f, 0.8f);
            // The finished event is raised only when the report is closed with Back, and then the
            // result is Lose, the bar is emptied and no popup is left open.
            Assert.Empty(events.Of<AttackFinishedEvent>());
            report.Back();
            var finished = Assert.Single(events.Of<AttackFinishedEvent>());
            Assert.Equal(AttackResult.Lose, finished.result);
            Assert.Equal(0, state.attackManager.GetAttackBarValue());
            Assert.Null(Base.gameManager.CurrentPopup);

            // The remaining 40 HP survive the restart. With three more units, four in total, the
            // attack kills the boss: it pays 200, moves to boss 1 with 500 HP, and the handler
            // starts at the 0.8 it was left at and runs down to 0 within 10 s.
            state = RestartAfter(100);
            Assert.Equal("40", StateManager.Instance.GetBossRemainingHP().ToString());
            for (int tile = 1; tile < 4; tile++)
            {
                Generate(state, tile);
            }
            var coins = UserSystem.Instance.GetCurrency();
            report = AttackNow(state);
            Assert.Equal(0.8f, report.handler.fillAmount, 3);
            Assert.Equal(coins + 200, UserSystem.Instance.GetCurrency());
            Assert.Equal(1, StateManager.Instance.GetCurrentBoss());
            Assert.Equal("500", StateManager.Instance.GetBossRemainingHP().ToString());
            Assert.Equal("200", report.rewardText.text);
            Engine.Run(10f);
            Assert.Equal(0f, report.handler.fillAmount);
            Assert.Equal(string.Empty, report.bossNameText.text);

            // The double button: the reward once more through a rewarded ad, then the attack is finished as with Back.
            events = EventRecorder.Register();
            // Taken again here, so the check is the 200 added by the double button alone.
            coins = UserSystem.Instance.GetCurrency();
            report.DoubleButton();
            Assert.Equal(coins + 200, UserSystem.Instance.GetCurrency());
            Assert.Equal(AttackResult.Win, Assert.Single(events.Of<AttackFinishedEvent>()).result);
            Assert.Equal(0, state.attackManager.GetAttackBarValue());
            Assert.Null(Base.gameManager.CurrentPopup);
        }

        [Fact]
        public void DoubleCoinAndFullfillAdsWaitForTheirCooldowns()
        {
            var state = StartAfterTutorial();
            var ads = AdManager.Instance;
            var manager = state.attackManager;
            // The two counts are the shown ads whose unit ids end in "11" and in "10", joined as
            // "first second".
            Func<string> shown = () => AdNetwork.ShownAds.Count(a => a.unitId.EndsWith("11")) + " " + AdNetwork.ShownAds.Count(a => a.unitId.EndsWith("10"));
            // With the bar over half full, the player taps the double-coin and the fullfill buttons.
            Action tapBoth = () =>
            {
                // Each tap first waits 6.5 s, which gives 6 of 10 points on the emptied bar, above
                // half, as the fullfill button needs.
                Engine.Run(6.5f);
                state.doubleProductManager.DoubleCoinButton();
                manager.FullfillButton();
            };
            AdNetwork.ShownAds.Clear();
            tapBoth();
            // The first taps show one ad for each button.
            Assert.Equal("1 1", shown());

            // Both cooldowns run: the taps request no ad and give nothing.
            Engine.Run(StateManager.Instance.GameConfig().doubleProductTime);
            // The attack empties the bar again before the next taps. The taps come while both ad
            // cooldowns are still running, so no ad is shown, the double product stays off and the
            // bar is not filled.
            AttackNow(state).Back();
            tapBoth();
            Assert.Equal("1 1", shown());
            Assert.False(state.doubleProductManager.IsActive());
            Assert.False(manager.strategy.IsAttackReady());

            // Waiting for the longer of the two periods ends both cooldowns, so the next taps show
            // one more ad each and both take effect.
            Engine.Run(Math.Max(ads.x2CoinPeriodTime, ads.fullfillPeriodTime));
            AttackNow(state).Back();
            tapBoth();
            Assert.Equal("2 2", shown());
            Assert.True(state.doubleProductManager.IsActive());
            Assert.True(manager.strategy.IsAttackReady());
        }

        [Fact]
        public void AFullBoardTakesNoTapAndTheShopAnswersNoSlot()
        {
            var state = StartAfterTutorial();
            // TileCount + 1 taps, one more than there are tiles: the unit count stays at
            // TileCount, so the last tap adds nothing, and the last tile holds a unit.
            for (int i = 0; i <= BoardModel.TileCount; i++)
            {
                state.tapper.Tap();
            }
            Assert.Equal(BoardModel.TileCount, state.boardModel.unitModels.Count);
            Assert.NotNull(state.boardModel.tileModels[BoardModel.TileCount - 1].unit);

            UserSystem.Instance.AddCurrency(1000000);
            var events = EventRecorder.Register();
            // Even with a million coins, the shop purchase fails and raises one failure event
            // whose reason is NoSlot.
            Assert.False(state.EnableWarehousePanel(true).Buy(0));
            Assert.Equal(SoldierPurchaseFailureReason.NoSlot, Assert.Single(events.Of<SoldierItemPurchaseFailedEvent>()).reason);
        }

        [Fact]
        public void UnitsMergeMoveOrFailAndProduceCoinsAndTheBoardSurvivesARestart()
        {
            var state = StartAfterTutorial();
            var events = EventRecorder.Register();
            var tiles = state.boardModel.tileModels;

            // Two level-0 units merge into one level-1 unit on the target tile. The source tile is
            // freed and one success event reports the new level.
            var a = Generate(state, 0);
            Generate(state, 1);
            FMODUnity.RuntimeManager.PlayedOneShots.Clear();
            Assert.True(a.drag.Drop(tiles[1]));
            Assert.True(tiles[0].IsFree());
            Assert.Equal(1, tiles[1].unit.GetLevel());
            Assert.Equal(1, Assert.Single(events.Of<MergeSucceededEvent>()).newLevel);

            // A level-0 unit dropped on a level-1 unit does not merge and stays on its own tile.
            // The one-shots were cleared before the first merge, so the single entry shows that
            // the merge played its sound and the failed drop played none.
            var c = Generate(state, 2);
            Assert.False(c.drag.Drop(tiles[1]));
            Assert.Single(events.Of<MergeFailedEvent>());
            Assert.Equal(new[] { "event:/New/Merge" }, FMODUnity.RuntimeManager.PlayedOneShots);
            Assert.Equal(0, tiles[2].unit.GetLevel());
            // Dropping at the world position of tile 5's presenter moves the unit there, and tile
            // 2 becomes free.
            Assert.True(c.drag.Drop(state.boardPresenter.tilePresenters[5].transform.position));
            Assert.True(tiles[2].IsFree());
            Assert.Equal(0, tiles[5].unit.GetLevel());

            // With the level-1 unit and the level-0 unit on the board, 2.05 s bring 8 coins. Under
            // double coins the next 2 s bring 16, for 24 in total.
            var coins = UserSystem.Instance.GetCurrency();
            Engine.Run(2.05f);
            Assert.Equal(coins + 8, UserSystem.Instance.GetCurrency());
            state.doubleProductManager.DoubleCoinButton();
            Engine.Run(2f);
            Assert.Equal(coins + 24, UserSystem.Instance.GetCurrency());

            // After a plain restart the saved board comes back: the two units on tiles 1 and 5
            // with their levels, every other tile empty, and one presenter for each unit.
            TestGame.Restart();
            state = TestGame.InGame();
            tiles = state.boardModel.tileModels;
            Assert.Equal(1, tiles[1].unit.GetLevel());
            Assert.Equal(0, tiles[5].unit.GetLevel());
            Assert.Equal(BoardModel.TileCount - 2, state.boardModel.EmptyTileCount());
            Assert.Equal(2, state.unitPresenters.Count);
        }
    }
}

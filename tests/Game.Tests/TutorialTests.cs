/*
 * Plays the shipped tutorial popup as a player would, advancing messages, dropping units and
 * tapping, while counting the Adjust events it tracks. Tutorial starts or restarts the game,
 * expects Popup_Tutorial as the current popup and runs one more frame. Shows compares the visible
 * message with the key's text wrapped by GetPersianTextWithEnter at 24 characters. The first test
 * runs to the end and checks that a restart reopens at the merge step. The second lowers the merge
 * count through the configuration asset and follows the path where the attack button stays
 * inactive.
 */
using System.Linq;
using com.adjust.sdk;
using UnityEngine;
using Xunit;
using Draradex.Data.Configuration;

namespace Game.Tests
{
    /// <summary>
    /// The shipped tutorial over the started in-game state, with the player's actions given.
    /// </summary>
    public class TutorialTests
    {
        // Adjust tokens of TutorialStartedEvent, TutorialStepEvent and TutorialEndedEvent.
        const string StartToken = "qp4wr6";
        const string StepToken = "zggvsd";
        const string EndToken = "or3dl9";

        static int Tracked(string token)
        {
            return Adjust.TrackedEvents.Count(e => e.eventToken == token);
        }

        static string[] Funnels()
        {
            // Each step event carries its step number in the Type callback parameter, so the
            // result reads like 1, 2, 3, 4.
            return Adjust.TrackedEvents.Where(e => e.eventToken == StepToken).Select(e => e.callbackParameters["Type"]).ToArray();
        }

        /// <summary>
        /// Starts (or restarts) the game and runs the frame in which the tutorial prepares its step.
        /// </summary>
        static Popup_Tutorial Tutorial(bool restart = false)
        {
            if (restart)
            {
                TestGame.Restart();
            }
            else
            {
                TestGame.Start();
            }
            var tutorial = Assert.IsType<Popup_Tutorial>(Base.gameManager.CurrentPopup);
            Engine.Step(1 / 30f);
            return tutorial;
        }

        static bool Shows(Popup_Tutorial tutorial, string key)
        {
            // The message must be visible and wrapped exactly as the popup wraps it, at 24
            // characters.
            return tutorial.messageDialogObject.activeSelf
                && tutorial.messageText.text == TextManager.Instance.GetPersianTextWithEnter(LanguageManager.Instance.GetStringByKey(key), 24);
        }

        static UnitPresenter UnitOn(int tile)
        {
            // Single throws unless exactly one unit presenter stands on the tile.
            return TestGame.InGame().unitPresenters.Single(p => p.model.tileModel.id == tile);
        }

        /// <summary>
        /// The player makes two units with the tapper and drops one on the other.
        /// </summary>
        static void TapTwiceAndMerge()
        {
            var state = TestGame.InGame();
            int before = state.unitPresenters.Count;
            state.tapper.Tap();
            state.tapper.Tap();
            // Each tap adds one presenter at the end of the list; the first new unit is then
            // dropped on the tile of the second to merge them.
            Assert.Equal(before + 2, state.unitPresenters.Count);
            Assert.True(state.unitPresenters[before].drag.Drop(state.unitPresenters[before + 1].model.tileModel));
        }

        /// <summary>
        /// From the welcome message through the drag, to the merge step.
        /// </summary>
        static void WelcomeAndDrag(Popup_Tutorial tutorial)
        {
            Assert.True(Shows(tutorial, "TUT_WELCOME"));
            Assert.True(tutorial.goToNextLevelObject.activeSelf);
            tutorial.GoToNextState();
            Assert.True(Shows(tutorial, "TUT_DRAG"));
            Assert.True(tutorial.dragPointer.gameObject.activeSelf);
            // Dropping the unit from tile 0 moves it to tile 1, as the next line checks.
            Assert.True(UnitOn(0).drag.Drop(Vector3.zero));
            Assert.Equal(1, TestGame.InGame().boardModel.tileModels[1].unit.GetLevel());
            Assert.IsType<Popup_Tutorial>(Base.gameManager.CurrentPopup);
            Assert.True(Shows(tutorial, "TUT_MERGE"));
        }

        [Fact]
        public void ShippedTutorialRunsToItsEndAndResumesAtItsLastCheckpointAfterARestart()
        {
            TestGame.NewDevice();
            Adjust.TrackedEvents.Clear();
            var tutorial = Tutorial();
            WelcomeAndDrag(tutorial);
            Engine.Run(10.5f);
            TapTwiceAndMerge();
            Assert.True(Shows(tutorial, "TUT_ATTACK"));
            Assert.True(tutorial.pointer.gameObject.activeSelf);
            // The tutorial pointer sits exactly on the attack button.
            Assert.Equal(TestGame.InGame().attackManager.attackButtonImage.transform.position, tutorial.pointer.transform.position);
            tutorial.GoToNextState();
            // Advancing from the attack step runs the attack and opens the war report, and boss 1
            // confirms the fight took place.
            Assert.IsType<Popup_WarReport>(Base.gameManager.CurrentPopup);
            Assert.Equal(1, StateManager.Instance.GetCurrentBoss());
            // Steps 1 to 4 were tracked, one for each step reached.
            Assert.Equal(new[] { "1", "2", "3", "4" }, Funnels());

            // After a restart that did not finish the tutorial, the start event is not tracked
            // again and the tutorial reopens at the merge step, not at the welcome.
            tutorial = Tutorial(restart: true);
            Assert.Equal(1, Tracked(StartToken));
            Assert.True(Shows(tutorial, "TUT_MERGE"));
            TapTwiceAndMerge();
            Assert.True(Shows(tutorial, "TUT_ATTACK"));
            tutorial.GoToNextState();
            var report = Assert.IsType<Popup_WarReport>(Base.gameManager.CurrentPopup);
            // The end message appears only after 1.5 game seconds over the war report.
            Engine.Run(1.5f);
            Assert.True(Shows(tutorial, "TUT_END"));
            Assert.True(tutorial.goToNextLevelObject.activeSelf);
            // The end event waits until the player leaves the end message.
            Assert.Equal(0, Tracked(EndToken));

            tutorial.GoToNextState();
            Assert.True(StateManager.Instance.GetIsFinishedTutorial());
            Assert.Equal(1, Tracked(EndToken));
            // The popup is destroyed, and a destroyed Unity object compares as false.
            Assert.False(tutorial);
            // Only steps 5 and 6 are added after the restart; 1 to 4 are not tracked again.
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, Funnels());
            report.Back();
            Assert.Null(Base.gameManager.CurrentPopup);
            // The tutorial's attack ran at 2.5x; once it is finished the bar fills one point a game second again.
            Engine.Run(2.05f);
            Assert.Equal(2, TestGame.InGame().attackManager.GetAttackBarValue());

            // With the tutorial finished, the next start opens no popup.
            TestGame.Restart();
            Assert.Null(Base.gameManager.CurrentPopup);
        }

        [Fact]
        public void WaitForXMergeNeedsDatasPlusOneMergesAndAttackShowIsSkippedWhileTheButtonIsInactive()
        {
            TestGame.NewDevice();
            // This edits the loaded asset that the coming start reads; datas 2 means three merges
            // are needed, as the test name states.
            Resources.Load<TutorialConfigurer>("Configurations/TutorialConfigurer").steps.Single(s => s.state == TutorialState.WaitForXMerge).datas = new[] { 2 };
            Adjust.TrackedEvents.Clear();
            var tutorial = Tutorial();
            WelcomeAndDrag(tutorial);

            TapTwiceAndMerge();
            TapTwiceAndMerge();
            // After two merges the step is still waiting.
            Assert.True(Shows(tutorial, "TUT_MERGE"));
            TapTwiceAndMerge();
            // The attack button is inactive, so the attack step is skipped straight to the end
            // message: no boss is fought and funnel step 4 is missing.
            Assert.False(StateManager.Instance.GetIsAttackButtonActive());
            Assert.True(Shows(tutorial, "TUT_END"));
            Assert.IsType<Popup_Tutorial>(Base.gameManager.CurrentPopup);
            Assert.Equal(0, StateManager.Instance.GetCurrentBoss());
            Assert.Equal(new[] { "1", "2", "3", "5" }, Funnels());
        }
    }
}

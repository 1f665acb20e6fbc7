/*
 * Drives full game starts through TestGame and checks what carries over between them: services
 * registered in ServiceLocator, configuration read from Resources assets, the session counter and
 * saved settings, and the Adjust events tracked along the way. Each test begins with
 * TestGame.NewDevice so saved data from another test cannot leak in. Tests that need a second
 * start call Reset or Restart, which clear objects and services but keep saved data. OldSave
 * writes a legacy board save straight into PlayerPrefsEx before starting, and AssertBoard reads
 * the loaded board back in a compact form.
 */
using System.Linq;
using com.adjust.sdk;
using SeganX;
using UnityEngine;
using Xunit;
using Draradex;
using Draradex.BaseGame.Configuration;
using Draradex.Data.Configuration;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Foundation.Unity;
using Draradex.UnityGame;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartRegistersServicesConfiguresFromAssetsAndOpensInGame()
        {
            TestGame.NewDevice();
            // Tracked events are cleared before the start, so the single-open assertion below
            // counts only this start.
            Adjust.TrackedEvents.Clear();
            var main = TestGame.Start();

            Assert.NotNull(ServiceLocator.Find<ConfigurationManager>());
            // The registered Clock service must be the component on the returned Main object, not
            // a separate instance.
            Assert.Same(main.GetComponent<Clock>(), ServiceLocator.Find<Clock>());
            Assert.IsType<RealServerConnection>(ServiceLocator.Find<ServerConnection>());
            Assert.IsType<RealServerCommunicationManager>(ServiceLocator.Find<ServerCommunicationManager>());
            Assert.IsType<StorePurchaseManager>(ServiceLocator.Find<PurchaseManager>());
            Assert.NotNull(ServiceLocator.Find<PersistentDataManager>());
            Assert.NotNull(ServiceLocator.Find<AdvertismentPlayer>());
            Assert.NotNull(TestGame.InGame());

            // Comparing against the asset loaded from Resources shows the game config comes from
            // that asset; the next line pins the shipped value.
            Assert.Equal(Resources.Load<StateManagerConfigurer>("Configurations/StateManagerConfigurer").attackTime, StateManager.Instance.GameConfig().attackTime);
            Assert.Equal(10, StateManager.Instance.GameConfig().attackTime);
            // A fresh device starts at session 1; the pause test expects 2 and 3 on its following
            // starts.
            Assert.Equal(1, StateManager.Instance.GetGameSession());
            // The start must assign a cohort version, so the result differs from -1.
            Assert.NotEqual(-1, ServiceLocator.Find<UserCohortAssignmentManager>().AssignedCohortVersion());
            // AppOpenedEvent reached the analytics listener: first open of the device, without parameters.
            Assert.Single(Adjust.TrackedEvents, e => e.eventToken == "zfzug8" && e.callbackParameters.Count == 0);
        }

        [Fact]
        public void PauseAndQuitSaveWhatTheNextStartReads()
        {
            TestGame.NewDevice();
            TestGame.Start();
            // The recorder is registered after the start, so it holds only events from the pause
            // onward.
            var listener = EventRecorder.Register();
            StateManager.Instance.GlobalConfig().gameSharedTimes = 3;
            // The pause is expected to save, so the gameSharedTimes change made just before must
            // come back on the next start.
            Engine.Pause(true);
            Assert.Contains(listener.events, e => e is AppPausedEvent);

            // Killed after the pause, no quit: the pause saved.
            TestGame.Reset();
            Adjust.TrackedEvents.Clear();
            // ClosedUrl gives a port where nothing listens, so this start runs without the server.
            TestGame.Start(TestGame.ClosedUrl());
            Assert.Equal(2, StateManager.Instance.GetGameSession());
            Assert.Equal(3, StateManager.Instance.GlobalConfig().gameSharedTimes);
            // A second start on the same device does not track the open event again.
            Assert.DoesNotContain(Adjust.TrackedEvents, e => e.eventToken == "zfzug8");

            // A fresh recorder is registered, so the events checked below begin at this point.
            listener = EventRecorder.Register();
            StateManager.Instance.GlobalConfig().gameSharedTimes = 5;
            // Restart quits first, so this 5 is saved by the quit rather than by the earlier
            // pause.
            TestGame.Restart(TestGame.ClosedUrl());
            Assert.Contains(listener.events, e => e is AppClosedEvent);
            Assert.Equal(3, StateManager.Instance.GetGameSession());
            Assert.Equal(5, StateManager.Instance.GlobalConfig().gameSharedTimes);
        }

        static void OldSave(int version)
        {
            TestGame.NewDevice();
            // Version 1 makes the start remap tile ids; version 2 marks the save as already in the
            // current layout.
            PlayerPrefsEx.SetInt("SaveVersion", version);
            // Tiles 0 and 1 are gold; units stand on tiles 6, 35 and 0 at levels 2, 1 and 3.
            PlayerPrefsEx.SetString("TileExData", "{\"tileData\":[{\"id\":1,\"isGold\":true},{\"id\":0,\"isGold\":true},{\"id\":6,\"isGold\":false},{\"id\":35,\"isGold\":false}]}");
            PlayerPrefsEx.SetString("UnitExData", "{\"unitData\":[{\"tileId\":6,\"level\":2,\"boxType\":0},{\"tileId\":35,\"level\":1,\"boxType\":0},{\"tileId\":0,\"level\":3,\"boxType\":0}]}");
            TestGame.Start();
        }

        static void AssertBoard(int[] goldTiles, string units)
        {
            // Gold tile ids come in board order, and units come as tile:level sorted by tile id,
            // for example "1:1 4:2 37:3".
            var board = Base.gameManager.boardModel;
            Assert.Equal(goldTiles, board.tileModels.Where(t => t.isGold).Select(t => t.id));
            Assert.Equal(units, string.Join(" ", board.unitModels.OrderBy(u => u.tileModel.id).Select(u => u.tileModel.id + ":" + u.GetLevel())));
        }

        [Fact]
        public void VersionOneSaveIsRemappedOnceAndVersionTwoSaveIsLeftAlone()
        {
            // Old ids 1 -> 0, 35 -> 1, 6 -> 4 and 0 -> 37: a tile above 11 keeps its gold and its unit.
            OldSave(1);
            AssertBoard(new[] { 0, 37 }, "1:1 4:2 37:3");
            // The remap raises the saved version to 2, which is what keeps the next start from
            // remapping again.
            Assert.Equal(2, PlayerPrefsEx.GetInt("SaveVersion", 0));
            // The restart reads the already remapped save, and the board must come back unchanged,
            // so the remap ran only once.
            TestGame.Restart();
            AssertBoard(new[] { 0, 37 }, "1:1 4:2 37:3");

            OldSave(2);
            // Version 2 data is read as it is: gold 0 and 1, with units on 0, 6 and 35.
            AssertBoard(new[] { 0, 1 }, "0:3 6:2 35:1");
        }

        [Fact]
        public void BuildProfilesPickByTarget()
        {
            TestGame.NewDevice();
            var configurations = Resources.Load<BuildProfilesConfigurations>("BuildProfilesConfigurations");
            // The CafeBazaar set must include both the state manager and the application services
            // configurers.
            var cafeBazaar = configurations.ConfigsFor(MarketBuildTarget.CafeBazaar).ToList();
            Assert.Contains(cafeBazaar, c => c is StateManagerConfigurer);
            Assert.Contains(cafeBazaar, c => c is ApplicationServicesManagerConfigurer);
            // Myket has no configuration set, and ConfigsFor gives null rather than an empty
            // sequence.
            Assert.Null(configurations.ConfigsFor(MarketBuildTarget.Myket));

            var meta = Resources.Load<BuildProfilesMeta>("BuildProfilesMeta");
            Assert.Equal("CAFE_BAZAAR", meta.ProfileFor(MarketBuildTarget.CafeBazaar).ScriptingSymbol);
            Assert.Equal(MarketBuildTarget.GooglePlay, meta.ProfileFor(MarketBuildTarget.GooglePlay).profileTarget);
            Assert.Null(meta.ProfileFor(MarketBuildTarget.Myket));
            // ProfileSymbols lists GOOGLE_PLAY before CAFE_BAZAAR, and Myket adds none.
            Assert.Equal(new[] { "GOOGLE_PLAY", "CAFE_BAZAAR" }, meta.ProfileSymbols());
        }
    }
}

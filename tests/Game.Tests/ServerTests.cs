/*
 * Checks how the game gets its cohort and balance configuration from the server and what it falls
 * back on when the server fails. Cohorts reads the server's data file from the application base
 * folder, keyed by cohort id. Applied, Expected and AssetValues build parallel arrays of the same
 * nine values, taken from the running game, from a server config and from the configuration
 * assets, so one Assert.Equal compares them all; a new value must go at the same index in all
 * three. Most tests start a game with TestGame, while the parse, persistence and timeout tests
 * wire the pieces by hand.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using NiceJson;
using SeganX;
using UnityEngine;
using Xunit;
using Draradex.BaseGame.Configuration;
using Draradex.Data.Configuration;
using Draradex.Data.PersistentData;
using Draradex.Domain;
using Draradex.Foundation;
using Draradex.Foundation.Base;
using Draradex.Foundation.Unity;
using Draradex.UnityGame.Configuration;

namespace Game.Tests
{
    public class ServerTests
    {
        static JsonObject Cohorts()
        {
            return JsonNode.ParseJsonString(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cohorts.json")))["cohorts"].As<JsonObject>();
        }

        static int DefaultCohort()
        {
            return Resources.Load<CohortConfigurationMaster>("Configurations/CohortConfigurationMaster").id;
        }

        /// <summary>
        /// A cohort of the server's data file that is not the default one.
        /// </summary>
        static int OtherCohort()
        {
            // Takes the first id in the file that differs from the asset's default; First throws
            // if every cohort is the default.
            return Cohorts().Keys.Select(int.Parse).First(id => id != DefaultCohort());
        }

        static int Cohort()
        {
            return ServiceLocator.Find<UserCohortAssignmentManager>().AssignedCohortVersion();
        }

        /// <summary>
        /// The balance values the running game uses.
        /// </summary>
        static int[] Applied()
        {
            var game = StateManager.Instance.GameConfig();
            var giftBox = new GiftBoxModel().config;
            return new[] { ServiceLocator.Find<ServerBalanceInitializer>().BalanceConfigVersion(), game.doubleProductTime, game.packShopStartLevel,
                game.royalCourierGenerateTime, giftBox.baseGenerationScore, giftBox.generateUnitScore, giftBox.buyFromShopScore,
                (int)Math.Round(giftBox.randomVar[0] * 100), AdManager.Instance.x2CoinPeriodTime };
        }

        static int[] Expected(JsonNode config)
        {
            var configs = config["configs"];
            var generation = configs["giftBoxConfigs"]["generationValues"];
            // The server's courier time is in minutes and the game's in seconds, so it is
            // multiplied by 60: 5 minutes compares as 300. The double-coin duration lines up with
            // doubleProductTime and its cooldown with x2CoinPeriodTime.
            return new[] { int.Parse((string)config["configVersion"]), (int)configs["adConfigs"]["adRewarded"]["doubleCoin"]["effectDurationSecond"],
                (int)configs["minLevels"]["IAP"], (int)configs["royalCourierConfigs"]["generationValues"]["minPassedTimeMinutes"] * 60,
                (int)generation["baseGenerationScore"], (int)generation["unitGenerationScore"], (int)generation["shopPurchaseScore"],
                (int)configs["giftBoxConfigs"]["giftBoxChances"]["parameter1"],
                (int)configs["adConfigs"]["adRewarded"]["doubleCoin"]["coolDownTimeSecond"] };
        }

        static int[] AssetValues()
        {
            var game = Resources.Load<StateManagerConfigurer>("Configurations/StateManagerConfigurer");
            var giftBox = Resources.Load<GiftBoxConfigurer>("Configurations/GiftBoxConfigurer");
            // The version slot is 0, the balance version expected when nothing from the server has
            // been applied.
            return new[] { 0, game.doubleProductTime, game.packShopStartLevel, game.royalCourierGenerateTime, giftBox.baseGenerationScore,
                giftBox.generateUnitScore, giftBox.buyFromShopScore, (int)Math.Round(giftBox.randomVar[0] * 100), Resources.Load<AdManagerConfigurer>("Configurations/AdManagerConfigurer").x2CoinPeriodTime };
        }

        [Fact]
        public void FirstStartRegistersTheCohortAppliesItsBalanceAndKeepsBothWhenTheServerIsDown()
        {
            TestGame.NewDevice();
            var cohort = OtherCohort();
            // The server has this device in a cohort other than the default, so a register that did not happen shows.
            var body = "{\"identity\":\"" + new AndroidDeviceInformation().DeviceID() + "\",\"cohort\":\"" + cohort + "\"}";
            // Registers the device on the test server before the game starts; a failed request
            // stops the test here.
            new HttpClient().PostAsync(TestGame.ServerUrl() + "/register/offline", new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();

            TestGame.Start();
            Assert.Equal(cohort, Cohort());
            Assert.Equal(Expected(Cohorts()[cohort.ToString()]), Applied());

            // Restarting with an unreachable server must keep the saved cohort and balance and
            // still reach the game.
            TestGame.Restart(TestGame.ClosedUrl());
            Assert.Equal(cohort, Cohort());
            Assert.Equal(Expected(Cohorts()[cohort.ToString()]), Applied());
            Assert.NotNull(TestGame.InGame());
        }

        [Fact]
        public void FirstStartWithTheServerDownTakesTheDefaultCohortReportsItAndOpensWithTheAssetValues()
        {
            TestGame.NewDevice();
            // The captured log must show the register/offline request was attempted even though it
            // could not succeed.
            var log = TestGame.Log(() => TestGame.Start(TestGame.ClosedUrl()));

            Assert.Equal(DefaultCohort(), Cohort());
            Assert.Contains("requesting register/offline", log);
            Assert.Equal(AssetValues(), Applied());
            Assert.NotNull(TestGame.InGame());
        }

        [Fact]
        public void AnUnknownCohortCountsAsFailureAndTheSavedBalanceIsApplied()
        {
            TestGame.NewDevice();
            var saved = Cohorts()[OtherCohort().ToString()];
            // Saved data holds cohort 99, which the server file lacks, and a balance taken from
            // another cohort; Start must keep 99 and apply that saved balance.
            PlayerPrefsEx.SetString("CohortData", "{\"cohortVersion\":99}");
            PlayerPrefsEx.SetString("BalanceConfigData", saved.ToJsonString());

            TestGame.Start();

            Assert.Equal(99, Cohort());
            Assert.Equal(Expected(saved), Applied());
        }

        [Fact]
        public void APayloadWithMissingKeysOrBadValuesAppliesItsOtherValues()
        {
            TestGame.NewDevice();
            // Builds only what the parser needs: a manager in the locator with the two
            // configuration assets registered on it.
            var manager = new ConfigurationManager();
            ServiceLocator.Register(manager);
            foreach (var asset in new[] { "StateManagerConfigurer", "GiftBoxConfigurer" })
            {
                Resources.Load<ScriptableConfiguration>("Configurations/" + asset).RegisterSelf(manager);
            }
            var initializer = new ServerBalanceInitializer();

            // No configVersion, a bad and a missing gift box score, a chance that is not a number, no ad section, a courier section that is not an object.
            new ServerBalanceConfigParseManager().Parse(JsonNode.ParseJsonString(@"{""configs"":{
                ""giftBoxConfigs"":{""generationValues"":{""baseGenerationScore"":""many"",""shopPurchaseScore"":12},
                                    ""giftBoxChances"":{""parameter1"":{},""parameter2"":35}},
                ""royalCourierConfigs"":7,
                ""minLevels"":{""IAP"":6,""giftBox"":5}}}").As<JsonObject>(), manager, initializer);

            // Expected from the payload: no configVersion leaves the version at -1, minLevels
            // gives levels 6 and 5, and a courier section of 7 is not an object, so courier time
            // stays 300.
            var state = new StateManager();
            manager.Configure(state);
            var giftBox = new GiftBoxModel();
            Assert.Equal(-1, initializer.BalanceConfigVersion());
            Assert.Equal(new[] { 6, 5, 300 }, new[] { state.GameConfig().packShopStartLevel, state.GameConfig().giftBoxStartLevel, state.GameConfig().royalCourierGenerateTime });
            // "many" is not a number, so the base score stays 100; the missing unit score stays 5;
            // 12 is applied.
            Assert.Equal(new[] { 100, 5, 12 }, new[] { giftBox.config.baseGenerationScore, giftBox.config.generateUnitScore, giftBox.config.buyFromShopScore });
            // parameter1 is an object, so the first chance stays 0.6; parameter2 of 35 becomes
            // 0.35; the chances not sent keep their values.
            Assert.Equal(new[] { 0.6f, 0.35f, 0.1f, 0.05f }, giftBox.config.randomVar);
        }

        [Fact]
        public void TheSavedBalanceStaysJsonWhereTheDecimalSeparatorIsAComma()
        {
            TestGame.NewDevice();
            var culture = CultureInfo.CurrentCulture;
            // This culture writes decimals with a comma, which would not be valid JSON if numbers
            // were formatted with the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var initializer = new ServerBalanceInitializer();
                initializer.SetLastBalanceConfigData(JsonNode.ParseJsonString("{\"configVersion\":\"3\",\"ratio\":1.5,\"msg\":null}").As<JsonObject>());
                PersistentDataLoader loader = new ServerBalanceConfigInitializerImpPersistentLoader(initializer);
                // Save then Load round-trips the stored config: 1.5 must come back as 1.5 and JSON
                // null as the text "null".
                loader.Save();
                loader.Load();
                Assert.Equal(1.5f, (float)initializer.LastBalanceConfigData()["ratio"]);
                Assert.Equal("null", initializer.LastBalanceConfigData()["msg"].ToString());
            }
            finally
            {
                // Restores the culture so later tests run with the original one.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FakeServerConnectionDrivesTheSamePath()
        {
            TestGame.NewDevice();
            var cohort = OtherCohort();
            var config = Cohorts()[cohort.ToString()];
            var services = Resources.Load<ApplicationServicesManagerConfigurer>("Configurations/ApplicationServicesManagerConfigurer").services;
            // Points the service list's ServerConnection entry at FakeServerConnection by full
            // type name before the game starts.
            for (var i = 0; i < services.Length; i++)
            {
                if (services[i].serviceBaseType == typeof(ServerConnection).FullName)
                {
                    services[i].serviceImplementationType = typeof(FakeServerConnection).FullName;
                }
            }
            var answers = Resources.Load<FakeServerConnectionConfigurer>("Configurations/FakeServerConnectionConfigurer");
            // Canned answers: the chosen cohort, and a config response wrapping that cohort's
            // config from the server file.
            answers.cohortResponse = "{\"data\":{\"cohort\":" + cohort + "}}";
            answers.configsResponse = "{\"msg\":\"ok\",\"data\":{\"config\":" + config.ToJsonString() + "}}";

            // The URL is unreachable, so a matching cohort and values can only come from the fake
            // answers.
            TestGame.Start(TestGame.ClosedUrl());

            Assert.IsType<FakeServerConnection>(ServiceLocator.Find<ServerConnection>());
            Assert.Equal(cohort, Cohort());
            Assert.Equal(Expected(config), Applied());
        }

        [Fact]
        public void RealServerConnectionFailsWhenTheServerNeverAnswers()
        {
            TestGame.NewDevice();
            var url = TestGame.ClosedUrl();
            // The listener accepts connections on the URL, but the test never reads or answers a
            // request, so the client waits until its timeout.
            var listener = new HttpListener();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            var manager = new ConfigurationManager();
            ServiceLocator.Register(manager);
            ServiceLocator.Register(new GameObject("Clock").AddComponent<Clock>());
            var configurer = ScriptableObject.CreateInstance<ServerConnectionConfigurer>();
            configurer.serverDomain = url;
            // A timeout of 1 on the engine clock: 0.9 s in, the failure callback must not have
            // run, and within 3 s more it must have.
            configurer.timeOut = 1;
            configurer.RegisterSelf(manager);
            bool failed = false;
            // Any answer fails the test; only the failure callback may run.
            new RealServerConnection().Request(new HTTPRequestBuilder().SetType(HTTPRequestType.GET).SetPath("data").Build(), t => Assert.Fail("answered " + t), () => failed = true);
            Engine.Run(0.9f);
            Assert.False(failed);
            Assert.True(TestGame.RunUntil(() => failed, 3));
            // Closes the listener so its address is free for later tests.
            listener.Close();
        }
    }
}

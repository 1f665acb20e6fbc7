using NiceJson;
using UnityEngine;
using Xunit;
using Draradex.BaseGame.Configuration;
using Draradex.Data.Configuration;
using Draradex.Domain;
using Draradex.Foundation;

namespace Game.Tests
{
    public class ServerBalanceTests
    {
        const string Payload = @"{""configVersion"":""4"",""configs"":{
            ""giftBoxConfigs"":{""generationValues"":{""baseGenerationScore"":80,""unitGenerationScore"":4,""shopPurchaseScore"":12},
                                ""giftBoxChances"":{""parameter1"":40,""parameter2"":35,""parameter3"":20,""parameter4"":5}},
            ""adConfigs"":{""adRewarded"":{""doubleCoin"":{""coolDownTimeSecond"":240,""effectDurationSecond"":180}}},
            ""minLevels"":{""IAP"":6,""giftBox"":5}}}";

        static ConfigurationManager ConfigurationWithAssets()
        {
            TestGame.NewDevice();
            var manager = new ConfigurationManager();
            ServiceLocator.Register(manager);
            foreach (var asset in new[] { "StateManagerConfigurer", "GiftBoxConfigurer", "AdManagerConfigurer", "IntrestitialAdvertismentPolicyManagerConfigurer" })
            {
                Resources.Load<ScriptableObject>("Configurations/" + asset).As<Draradex.UnityGame.Configuration.ScriptableConfiguration>().RegisterSelf(manager);
            }
            return manager;
        }

        [Fact]
        public void PayloadValuesApplyOnTopOfTheAssetValues()
        {
            var manager = ConfigurationWithAssets();
            var initializer = new ServerBalanceInitializer();

            new ServerBalanceConfigParseManager().Parse(JsonNode.ParseJsonString(Payload).As<JsonObject>(), manager, initializer);

            var state = new StateManager();
            manager.Configure(state);
            Assert.Equal(10, state.GameConfig().attackTime);
            Assert.Equal(180, state.GameConfig().doubleProductTime);
            Assert.Equal(6, state.GameConfig().packShopStartLevel);
            Assert.Equal(5, state.GameConfig().giftBoxStartLevel);
            Assert.Equal(2, state.GameConfig().freeSoldierStartLevel);

            var giftBox = new GiftBoxModel();
            Assert.Equal(80, giftBox.config.baseGenerationScore);
            Assert.Equal(4, giftBox.config.generateUnitScore);
            Assert.Equal(12, giftBox.config.buyFromShopScore);
            Assert.Equal(new[] { 0.4f, 0.35f, 0.2f, 0.05f }, giftBox.config.randomVar);

            Assert.Equal(4, initializer.BalanceConfigVersion());
            Assert.Equal(60, Resources.Load<StateManagerConfigurer>("Configurations/StateManagerConfigurer").doubleProductTime);
        }
    }
}

/*
 * Reads the minLevels section into four start-level fields of StateManager's GameConfig through
 * one StateManager configurer.
 */
using NiceJson;
using Draradex.BaseGame.Configuration;
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    public class MinLevelsBalanceConfigParser : BasicConfigParser
    {
        override protected void InitialDynamicConfigurers()
        {
            AddConfigurerFor<StateManager>();
        }

        override protected void InternalParse(JsonNode data)
        {
            // All four keys sit directly under minLevels, and the IAP key sets packShopStartLevel.
            // Each missing key is logged on its own without blocking the rest.
            Context("minLevels",
                    Context("IAP", ConfigFor<StateManager>((e, d) => e.GameConfig().packShopStartLevel = (int)d)),
                    Context("freeSoldier", ConfigFor<StateManager>((e, d) => e.GameConfig().freeSoldierStartLevel = (int)d)),
                    Context("giftBox", ConfigFor<StateManager>((e, d) => e.GameConfig().giftBoxStartLevel = (int)d)),
                    Context("royalCourier", ConfigFor<StateManager>((e, d) => e.GameConfig().royalCourierStartLevel = (int)d))
                )
                .ExecuteOn(data);
        }
    }
}

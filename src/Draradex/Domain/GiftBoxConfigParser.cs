/*
 * Reads giftBoxConfigs into GiftBoxModel's config: three generation scores as integers, plus four
 * chance values converted from percent.
 */
using NiceJson;
using Draradex.BaseGame.Configuration;
using Draradex.Foundation.Base;

namespace Draradex.Domain
{
    public class GiftBoxConfigParser : BasicConfigParser
    {
        override protected void InitialDynamicConfigurers()
        {
            AddConfigurerFor<GiftBoxModel>();
        }

        override protected void InternalParse(JsonNode data)
        {
            // generationValues and giftBoxChances are both children of giftBoxConfigs, so if one
            // section is missing the other's values still apply. parameter1 to parameter4 fill
            // randomVar slots 0 to 3 in order, and a value of 40 is stored as 0.4. Every leaf adds
            // its own closure to the single GiftBoxModel configurer.
            Context("giftBoxConfigs",
                Context("generationValues",
                        Context("baseGenerationScore", ConfigFor<GiftBoxModel>((e, d) => e.config.baseGenerationScore = (int)d)),
                        Context("unitGenerationScore", ConfigFor<GiftBoxModel>((e, d) => e.config.generateUnitScore = (int)d)),
                        Context("shopPurchaseScore", ConfigFor<GiftBoxModel>((e, d) => e.config.buyFromShopScore = (int)d))
                    ),
                    Context("giftBoxChances",
                        Context("parameter1", ConfigFor<GiftBoxModel>((e, d) => e.config.randomVar[0] = IntToPercent((int)d))),
                        Context("parameter2", ConfigFor<GiftBoxModel>((e, d) => e.config.randomVar[1] = IntToPercent((int)d))),
                        Context("parameter3", ConfigFor<GiftBoxModel>((e, d) => e.config.randomVar[2] = IntToPercent((int)d))),
                        Context("parameter4", ConfigFor<GiftBoxModel>((e, d) => e.config.randomVar[3] = IntToPercent((int)d)))
                    )
                )
                .ExecuteOn(data);
        }
    }
}

using Draradex.Data.Configuration;

/// <summary>
/// Holds the gift box settings; the opening feature is not built.
/// </summary>
public class GiftBoxModel
{
    public GiftBoxConfigurer config;

    public GiftBoxModel()
    {
        CommonServices.ConfigurationManager().Configure(this);
    }

    public void SetConfig(GiftBoxConfigurer config)
    {
        this.config = config;
    }
}

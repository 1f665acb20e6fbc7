/*
 * The store a build targets; its member name is also the market name.
 */
namespace Draradex.UnityGame
{
    public enum MarketBuildTarget
    {
        GooglePlay,
        CafeBazaar,
        Myket
    }
}

namespace Draradex.Foundation.Unity
{
    /// <summary>
    /// One ad slot of a network: the game's slot index, the network's unit id and the ad type.
    /// </summary>
    public class AdInfo
    {
        public int index;
        public string id;
        public AdType type;

        public AdInfo(int index, string id, AdType type)
        {
            this.index = index;
            this.id = id;
            this.type = type;
        }
    }
}

/*
 * Asset type, creatable from the Unity Create menu, that holds gameplay tuning for StateManager.
 * The values cover board and unit scales, zoom-out time and positions, XP per level, feature start
 * levels, royal courier timings and a shop unit level margin. RegisterSelf enrolls it with the
 * configuration manager.
 */
using UnityEngine;using Draradex.BaseGame.Configuration;
using Draradex.UnityGame.Configuration;

namespace Draradex.Data.Configuration
{
    [CreateAssetMenu(menuName = "Draradex/Configuration/StateManagerConfigurer")]

    public class StateManagerConfigurer : ScriptableConfiguration , Configurer<StateManager>
    {

        public int maximumTimeAfterExitGame;

        public float[] boardScales;
        public float[] unitScales;
        public float zoomOutTime;

        public int doubleProductTime;
        public int attackTime;

        public int[] levelsXp;

        public int[] zoomOutPosition;

        public int giftBoxStartLevel;
        public int packShopStartLevel;

        public int royalCourierStartLevel;
        public int royalCourierGenerateTime;
        public int royalCourierLiveTimeSession;
        public int royalCourierExpirationTime;

        public int freeSoldierStartLevel;

        public int shopUnitLevelMargin;

        public void Configure(StateManager entity)
        {
            // StateManager gets a clone of the whole asset as its game config, so changes to that
            // config do not alter this asset.
            entity.SetGameConfig(Instantiate(this));
        }

        public override void RegisterSelf(ConfigurationManager manager)
        {
            manager.Register<StateManager>(this);
        }







    }

}

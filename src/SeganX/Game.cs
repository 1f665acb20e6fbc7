using System.Collections.Generic;
using UnityEngine;

namespace SeganX
{
    /// <summary>
    /// The game's own part of the SeganX game manager: the configs and the models the states share.
    /// </summary>
    public class Game : GameManager
    {
        public BossConfig[] bossConfigs;
        public UnitConfig[] unitConfigs;
        public List<ShopItemModel> shopItemModels;
        public ShopModel shopModel;
        public BoardModel boardModel;

        void Awake()
        {
            Base.gameManager = this;
            CommonServices.ConfigurationManager().Configure(this);

            shopItemModels = new List<ShopItemModel>();
            foreach (var config in unitConfigs)
            {
                shopItemModels.Add(new ShopItemModel(config));
            }
            shopModel = new ShopModel();
            boardModel = new BoardModel();
        }

        /// <summary>
        /// The flying-coin effect is art only; here it just logs.
        /// </summary>
        public void EnableCoin(Vector3 from, Vector3 to)
        {
            Debug.Log("Coin effect from " + from.x + "," + from.y + " to " + to.x + "," + to.y);
        }
    }
}

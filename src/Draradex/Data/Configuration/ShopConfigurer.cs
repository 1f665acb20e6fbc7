/*
 * Asset type, creatable from the Unity Create menu, listing shop packs, each with a name, image,
 * id, price, sprites and item types. RegisterSelf enrolls it for ShopModel, and Configure gives
 * the model the pack list.
 */
using UnityEngine;
using Draradex.BaseGame.Configuration;
using Draradex.UnityGame.Configuration;



namespace Draradex.Data.Configuration
{
	[CreateAssetMenu(menuName = "Draradex/Configuration/ShopConfigurer")]
	public class ShopConfigurer : ScriptableConfiguration, Configurer<ShopModel>
	{
		public PackConfig[] packs;

		public void Configure(ShopModel entity)
		{
			// The model receives the packs of a fresh clone of this asset, not this asset's own
			// array.
			entity.SetPackConfigs(Instantiate(this).packs);
		}


		public override void RegisterSelf(ConfigurationManager manager)
		{
			manager.Register<ShopModel>(this);
		}

		[System.Serializable]
		public struct PackConfig
		{
			public string packName;
			public Sprite packImage;
			public int id;
			public int price;
			public Sprite[] sprites;

			public ShopItemType[] shopItemTypes;
		}
	}



}

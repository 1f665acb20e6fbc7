/*
 * Pack shop events derive from a base class that, unlike the other event bases here, is not
 * abstract. Opened and closed events cover the popup. The abstract purchase event requires
 * subclasses to supply a shop model and an integer shop state.
 */
using UnityEngine;
using Draradex.Foundation.Base;

namespace Draradex
{
	public class PackShopEvent : GameEvent
	{
	}

	#region PackShop UI Events
	public class PackShopOpenedEvent : PackShopEvent{ }

	public class PackShopClosedEvent : PackShopEvent
	{
		public readonly PopupClosingType closingType;

		public PackShopClosedEvent(PopupClosingType closingType)
		{
			this.closingType = closingType;
		}
	}
	#endregion
	
	public abstract class PackShopPurchaseEvent : PackShopEvent
	{
		public readonly ShopModel model;
		/// <summary>
		/// An integer describing the shop state at purchase time. It is stored as given, with no
		/// range checked here.
		/// </summary>
		public readonly int shopState;

		public PackShopPurchaseEvent(ShopModel model , int shopState)
		{
			this.model = model;
			this.shopState= shopState;
		}
	}
}

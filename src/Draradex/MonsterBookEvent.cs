/*
 * Monster book UI events share one base type. The closed event carries how the popup was
 * dismissed, and the tapped event carries the boss model behind the tapped item.
 */
using Draradex.Foundation.Base;

namespace Draradex
{
	public abstract class MonsterBookEvent : GameEvent
	{
	}

	#region MonsterBook UI Events
	public class MonsterBookOpenedEvent : MonsterBookEvent{ }

	public class MonsterBookClosedEvent : MonsterBookEvent
	{
		public readonly PopupClosingType closingType;

		public MonsterBookClosedEvent(PopupClosingType closingType)
		{
			this.closingType = closingType;
		}
	}
	
	public class MonsterBookItemTappedEvent : MonsterBookEvent
	{
		/// <summary>
		/// This is the model of the entry the player tapped, passed through unchanged from the
		/// sender.
		/// </summary>
		public readonly BossModel model;

		public MonsterBookItemTappedEvent(BossModel model)
		{
			this.model = model;
		}
	}
	#endregion
}

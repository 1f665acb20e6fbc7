/*
 * Gift box events share an abstract base that holds a unit level. The opened and unboxed
 * subclasses add nothing and only forward that level.
 */
namespace Draradex
{
	/// <summary>
	/// The base type is written with its full namespace because this file has no using directive.
	/// </summary>
	public abstract class GiftBoxEvent : Draradex.Foundation.Base.GameEvent
	{
		public readonly int unitLevel;

		public GiftBoxEvent(int unitLevel)
		{
			this.unitLevel = unitLevel;
		}
	}

	public class GiftBoxOpenedEvent : GiftBoxEvent
	{
		public GiftBoxOpenedEvent(int unitLevel) : base(unitLevel)
		{
		}
	}

	public class GiftBoxUnBoxedEvent : GiftBoxEvent
	{
		public GiftBoxUnBoxedEvent(int unitLevel) : base(unitLevel)
		{
		}
	}
}

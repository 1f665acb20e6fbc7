/*
 * Declares the game-logic events: progress, cheat, bug messages, successful merges, generated
 * units, and unit-manager initialization. Each stores its constructor arguments in public readonly
 * fields for listeners to read.
 */
using Draradex.Foundation.Base;

namespace Draradex
{
	public abstract class LogicEvent : GameEvent
	{
	}

	public class ProgressEvent : LogicEvent
	{
		public readonly ProgressType progressType;
		public readonly int unitLevel;
		public readonly int unitSlot;

		public ProgressEvent(ProgressType progressType, int unitLevel, int unitSlot)
		{
			this.progressType = progressType;
			this.unitLevel = unitLevel;
			this.unitSlot = unitSlot;
		}

		/// <summary>
		/// This overload fixes unitSlot to 0. Listeners therefore cannot tell it apart from an
		/// event built with an explicit slot 0.
		/// </summary>
		public ProgressEvent(ProgressType progressType, int unitLevel) : this(progressType, unitLevel, 0)
		{
		}
	}

	public class CheatEvent : LogicEvent
	{
		public CheatEvent()
		{
		}
	}

	public class BugEvent : LogicEvent
	{
		public readonly string message;

		public BugEvent(string message)
		{
			this.message = message;
		}
	}

	/// <summary>
	/// Holds the start and end ids of a merge for the success subclass. It is abstract, so a merge
	/// event always comes through a subclass.
	/// </summary>
	public abstract class MergeEvent : LogicEvent
	{
		public readonly int startId;
		public readonly int endId;

		public MergeEvent(int startId, int endId)
		{
			this.startId = startId;
			this.endId = endId;
		}
	}

	public class MergeSucceededEvent : MergeEvent
	{
		public readonly int newLevel;
		public readonly int mergeCount;

		/// <summary>
		/// The constructor takes newLevel and mergeCount first and sends the two ids last to the
		/// base, so the argument order differs from the field order.
		/// </summary>
		public MergeSucceededEvent(int newLevel, int mergeCount, int startId, int endId) : base(startId, endId)
		{
			this.newLevel = newLevel;
			this.mergeCount = mergeCount;
		}
	}

	public class UnitGeneratedEvent : LogicEvent
	{
		public readonly BoxType boxType;
		/// <summary>
		/// The unit and tile references are stored as given, so listeners see the same model
		/// objects the sender holds.
		/// </summary>
		public readonly UnitModel unit;
		public readonly TileModel tile;

		public UnitGeneratedEvent(BoxType boxType, UnitModel unit, TileModel tile)
		{
			this.boxType = boxType;
			this.unit = unit;
			this.tile = tile;
		}
	}

	public class UnitManagerInitializedEvent : LogicEvent
	{
		public readonly int emptyCounter;

		public UnitManagerInitializedEvent(int emptyCounter)
		{
			this.emptyCounter = emptyCounter;
		}
	}
}

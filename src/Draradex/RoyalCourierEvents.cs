/*
 * Royal courier events all derive from a base that stores a RoyalCourierModel. The UI events
 * (destroyed, opened, closed, option chosen) and the generated event pass a real model. The
 * ability events and the effect-ended event pass null and carry their own data instead.
 */
using Draradex.Foundation.Base;

namespace Draradex
{
	#region RoyalCourier - UI
	public abstract class RoyalCourierEvent : GameEvent
	{
		public readonly RoyalCourierModel royalCourierModel;

		public RoyalCourierEvent(RoyalCourierModel royalCourierModel)
		{
			this.royalCourierModel = royalCourierModel;
		}
	}

	public class RoyalCourierDestroyedEvent : RoyalCourierEvent
    {
        public RoyalCourierDestroyedEvent(RoyalCourierModel royalCourierModel) : base(royalCourierModel) { }
	}

	public class RoyalCourierOpenedEvent : RoyalCourierEvent
	{
		public RoyalCourierOpenedEvent(RoyalCourierModel royalCourierModel) : base(royalCourierModel) { }
	}
	
	public class RoyalCourierClosedEvent : RoyalCourierEvent
	{
		public RoyalCourierClosedEvent(RoyalCourierModel royalCourierModel) : base(royalCourierModel) { }
	}

	public class RoyalCourierOptionChosenEvent : RoyalCourierEvent
	{
		/// <summary>
		/// The chosen option is private and has no accessor in this class, so subclasses and
		/// listeners cannot read it from here.
		/// </summary>
		private RoyalCourierOption option;

		public RoyalCourierOptionChosenEvent(RoyalCourierModel royalCourierModel, RoyalCourierOption option) : 
			base(royalCourierModel)
		{
			this.option = option;
		}
	}
	#endregion
	
	#region RoyalCourier - Ablities
	public abstract class RoyalCourierAblitiyEvent : RoyalCourierEvent
	{
		/// <summary>
		/// Unlike most payload fields in these files, state and isWithVideo are not readonly, so
		/// any code holding the event can change them.
		/// </summary>
		public RoyalCourierState state;
		public bool isWithVideo;

		/// <summary>
		/// Ability events always hand null to the base. royalCourierModel is readonly and set only
		/// there, so it stays null for every ability event.
		/// </summary>
		public RoyalCourierAblitiyEvent(RoyalCourierState state, bool isWithVideo) : base(null)
		{
			this.state = state;
			this.isWithVideo = isWithVideo;
		}
	}

	public class RoyalCourierAbilitiyActivatedEvent : RoyalCourierAblitiyEvent
	{
		public readonly int stateLevel;

		public RoyalCourierAbilitiyActivatedEvent(RoyalCourierState state, bool isWithVideo) : 
			base(state, isWithVideo) { }

		/// <summary>
		/// This overload chains to the two-argument constructor and then sets stateLevel. Events
		/// built with the shorter overload keep stateLevel at 0.
		/// </summary>
		public RoyalCourierAbilitiyActivatedEvent(RoyalCourierState state, bool isWithVideo, int stateLevel) : 
			this(state, isWithVideo)
		{
			this.stateLevel = stateLevel;
		}
	}
	#endregion

	public class RoyalCourierEffectEndedEvent : RoyalCourierEvent
	{
		public int level;
		/// <summary>
		/// Like the ability events, this event passes a null model, so listeners get only the
		/// level.
		/// </summary>
		public RoyalCourierEffectEndedEvent(int level) : base(null)
		{
			this.level = level;
		}
	}

	public class RoyalCourierGeneratedEvent : RoyalCourierEvent
	{
		public RoyalCourierGeneratedEvent(RoyalCourierModel model) : base(model)
		{
		}
	}

	public class RoyalCourierAbilitySelectedEvent : RoyalCourierAblitiyEvent
	{
		public RoyalCourierAbilitySelectedEvent(RoyalCourierState state, bool isWithVideo) : base(state, isWithVideo)
		{
		}
	}
}

/*
 * Defines achievement events: popup opened, popup closed with its closing type, a model claimed,
 * and an achievement done with its id and star value.
 */
using Draradex.Foundation.Base;

namespace Draradex {
	public class AchievementEvent : GameEvent {
	}

	public class AchievementOpenedEvent : AchievementEvent {
	}

	public class AchievementClosedEvent : AchievementEvent {
		public readonly PopupClosingType closingType;
		public AchievementClosedEvent(PopupClosingType closingType) {
			this.closingType = closingType;
		}
	}

	public class AchievementClaimedEvent : AchievementEvent {
		public readonly AchievementModel model;
		public AchievementClaimedEvent(AchievementModel model) {
			this.model = model;
		}
	}

	public class AchievementDoneEvent : AchievementEvent {
		public readonly int id;
		public readonly int star;
		public AchievementDoneEvent(int id, int star) {
			this.id = id;
			this.star = star;
		}
	}
}

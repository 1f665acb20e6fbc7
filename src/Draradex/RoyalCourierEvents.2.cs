namespace Draradex
{
    public class RoyalCourierGeneratedEvent : RoyalCourierEvent
    {
        public RoyalCourierGeneratedEvent(RoyalCourierModel model) : base(model)
        {
        }

    }

    /// <summary>
    /// Ability pick for a courier; isWithVideo records whether a video was involved.
    /// </summary>
    public class RoyalCourierAbilitySelectedEvent : RoyalCourierAblitiyEvent
    {
        public RoyalCourierAbilitySelectedEvent(RoyalCourierState state, bool isWithVideo) : base(state, isWithVideo)
        {
        }

    }
}

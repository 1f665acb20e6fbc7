/*
 * Tutorial logic events sharing an abstract LogicEvent base: start and end markers, a merge event
 * with the merge count and unit level, and a step event carrying a funnel value plus a flag saying
 * whether the step counts as a funnel step.
 */
namespace Draradex
{
    public abstract class TutorialEvent : LogicEvent
    {
        protected TutorialEvent() : base()
        {
        }
    }

    public class TutorialMergeEvent : TutorialEvent
    {
        public readonly int mergeCount;
        public readonly int unitLevel;

        public TutorialMergeEvent(int mergeCount, int unitLevel) : base()
        {
            this.mergeCount = mergeCount;
            this.unitLevel = unitLevel;
        }
    }

    public class TutorialStartedEvent : TutorialEvent
    {
        public TutorialStartedEvent() : base()
        {
        }
    }

    public class TutorialEndedEvent : TutorialEvent
    {
        public TutorialEndedEvent() : base()
        {
        }
    }

    public class TutorialStepEvent : TutorialEvent
    {
        public readonly int tut_funel;
        public readonly bool isFunnel;

        /// <summary>
        /// Leaves tut_funel at 0 and isFunnel at false, the defaults of the readonly fields.
        /// </summary>
        public TutorialStepEvent() : base()
        {
        }

        /// <summary>
        /// The single-argument form always marks the step as not a funnel step.
        /// </summary>
        public TutorialStepEvent(int tut_funel) : this(tut_funel, false)
        {
        }

        public TutorialStepEvent(int tut_funel, bool isFunnel) : base()
        {
            this.tut_funel = tut_funel;
            this.isFunnel = isFunnel;
        }
    }
}

/*
 * Merge event for a failed merge, passing the start and end ids on unchanged.
 */
namespace Draradex
{
    public class MergeFailedEvent : MergeEvent
    {
        public MergeFailedEvent(int startId, int endId) : base(startId, endId)
        {
        }
    }
}

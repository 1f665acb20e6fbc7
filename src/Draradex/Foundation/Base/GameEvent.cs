/*
 * Base of game events; Is<T>() tests the event's runtime type.
 */
namespace Draradex.Foundation.Base
{
    public class GameEvent
    {
        public bool Is<T>()
        {
            return this is T;
        }
    }
}

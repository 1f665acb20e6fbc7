using System.Collections.Generic;
using Draradex.Foundation.Base;

namespace Draradex.Foundation
{
    public class EventManager : Service
    {
        private readonly List<EventListener> listeners = new List<EventListener>();

        public void Register(EventListener listener)
        {
            listeners.Add(listener);
        }

        /// <summary>
        /// Listeners are called in registration order over a copy of the list, so a listener may
        /// register or unregister while an event is being sent.
        /// </summary>
        public void Propagate(GameEvent evt, object sender)
        {
            foreach (var listener in new List<EventListener>(listeners))
            {
                listener.OnEvent(evt, sender);
            }
        }
    }
}

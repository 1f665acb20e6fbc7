/*
 * Event for a tab switch, carrying the runtime types of the tab being left and the tab being
 * opened.
 */
using System;
using Draradex.Foundation.Base;

namespace Draradex
{
    public class TabChangedEvent : GameEvent
    {
        public readonly Type sourceTab;
        public readonly Type destinationTab;

        public TabChangedEvent(Type sourceTab, Type destinationTab)
        {
            this.sourceTab = sourceTab;
            this.destinationTab = destinationTab;
        }
    }
}

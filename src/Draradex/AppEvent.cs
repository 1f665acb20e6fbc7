/*
 * Declares an abstract application event base and an app-closed event.
 */
using Draradex.Foundation.Base;

namespace Draradex
{
	public abstract class AppEvent : GameEvent
	{
		protected AppEvent()
		{
			
		}
	}

	public class AppClosedEvent : AppEvent
	{
		
	}
}

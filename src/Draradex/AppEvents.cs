/*
 * Declares event types with no payload for the app opening, pausing, or having its closing
 * canceled.
 */
using Draradex.Foundation.Base;

namespace Draradex
{
	public class AppClosingCanceledEvent : AppEvent
	{
	}

	public class AppOpenedEvent : AppEvent
	{
	}

	public class AppPausedEvent : AppEvent
	{
	}
}

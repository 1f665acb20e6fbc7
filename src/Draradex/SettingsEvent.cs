/*
 * Settings events cover opening and closing the settings popup, a change to a sound setting
 * identified by type and new state, and opening an info page of a given type.
 */
using Draradex.Foundation.Base;

namespace Draradex
{
	#region Settings
	public class SettingsEvent : GameEvent
	{
	}

	public class SettingsOpenedEvent : SettingsEvent{ }

	public class SettingsClosedEvent : SettingsEvent
	{
		public readonly PopupClosingType closingType;

		public SettingsClosedEvent(PopupClosingType closingType)
		{
			this.closingType = closingType;
		}
	}

	public class SoundSettingsChangedEvent : SettingsEvent
	{
		public readonly SettingsSoundState soundState;
		public readonly SettingsSoundType soundType;

		/// <summary>
		/// The parameters come soundType first and soundState second, the reverse of the field
		/// declaration order, so callers must pass them in this order.
		/// </summary>
		public SoundSettingsChangedEvent(SettingsSoundType soundType, SettingsSoundState soundState)
		{
			this.soundState = soundState;
			this.soundType = soundType;
		}
	}

	public class SettingsInfoOpenedEvent : SettingsEvent
	{
		/// <summary>
		/// Identifies which info page was opened, as chosen by the caller.
		/// </summary>
		public readonly SettingsInfoType infoType;

		public SettingsInfoOpenedEvent(SettingsInfoType infoType)
		{
			this.infoType = infoType;
		}
	}
	#endregion
}

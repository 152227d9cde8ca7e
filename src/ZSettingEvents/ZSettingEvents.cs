/*
 * Event types for setting changes. Each class carries one value, either a bool flag or a language
 * string. Its Create overload gets an instance from the base class's parameterless Create, writes
 * the value into it and returns it, so a sender builds and fills an event in one call.
 */
namespace ZSettingEvents
{
	public class MusicEnabled : ZGameEventBase<MusicEnabled>
	{
		public bool enabled;

		public static MusicEnabled Create(bool enabled)
		{
			MusicEnabled evt = Create();
			evt.enabled = enabled;
			return evt;
		}
	}

	public class SoundEnabled : ZGameEventBase<SoundEnabled>
	{
		public bool enabled;

		public static SoundEnabled Create(bool enabled)
		{
			var evt = Create();
			evt.enabled = enabled;
			return evt;
		}
	}

	public class HighQualityEnabled : ZGameEventBase<HighQualityEnabled>
	{
		public bool enabled;

		public static HighQualityEnabled Create(bool enabled)
		{
			var evt = Create();
			evt.enabled = enabled;
			return evt;
		}
	}

	public class NotificationEnabled : ZGameEventBase<NotificationEnabled>
	{
		public bool enabled;

		public static NotificationEnabled Create(bool enabled)
		{
			var evt = Create();
			evt.enabled = enabled;
			return evt;
		}
	}

	public class CurrentLanguage : ZGameEventBase<CurrentLanguage>
	{
		public string lang;

		public static CurrentLanguage Create(string lang)
		{
			CurrentLanguage evt = Create();
			evt.lang = lang;
			return evt;
		}
	}
}

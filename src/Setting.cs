/*
 * Lists four on/off player settings: audio, music, vibration, notifications.
 */
namespace net.fendenor.mobile.evliya
{
	public enum Setting
	{
		AUDIO_ACTIVE,
		MUSIC_ACTIVE,
		VIBRATION_ACTIVE,
		NOTIFICATION_ACTIVE
	}
}

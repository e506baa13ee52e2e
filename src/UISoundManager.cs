using UnityEngine;

namespace net.fendenor.mobile.evliya
{
	/// <summary>
	/// Plays the UI sounds and the menu music, and keeps the sound, music and vibration settings;
	/// the static flags mirror the settings for classes that are not injected.
	/// </summary>
	public class UISoundManager : MonoBehaviour
	{
		public static bool canPlayAudio = true;
		public static bool canPlayMusic = true;

		public AudioClip clickClip;
		public AudioClip musicClip;

		private bool _vibrate = true;

		[Inject]
		public IDataService dataService { get; set; }

		public bool playAudio {
			get { return canPlayAudio; }
			set { canPlayAudio = value; Store("audio_active", value); }
		}

		public bool playMusic {
			get { return canPlayMusic; }
			set {
				canPlayMusic = value;
				Store("music_active", value);
				if (!value) {
					audio.Stop();
				}
			}
		}

		public bool vibrate {
			get { return _vibrate; }
			set { _vibrate = value; Store("vibration_active", value); }
		}

		/// <summary>
		/// A setting never stored stays on.
		/// </summary>
		[PostConstruct]
		public void PostConstruct() {
			canPlayAudio = (dataService.GetValue("audio_active") as bool?) ?? true;
			canPlayMusic = (dataService.GetValue("music_active") as bool?) ?? true;
			_vibrate = (dataService.GetValue("vibration_active") as bool?) ?? true;
		}

		private void Store(string key, bool value) {
			dataService.SetValue(key, value);
			dataService.SaveAsync();
		}

		public void PlayOneShot(AudioClip clip) {
			if (canPlayAudio && clip != null) {
				audio.PlayOneShot(clip);
			}
		}

		public void PlayMusic() {
			if (canPlayMusic) {
				audio.clip = musicClip;
				audio.Play();
			}
		}

		public void Vibrate() {
			if (_vibrate) {
				Handheld.Vibrate();
			}
		}
	}
}

/*
 * Plays music and sound effects by resource name through two AudioSources on a singleton that is
 * built on first access and kept across scenes. The mute flags live in saved prefs and are read
 * again on each call.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	static SoundManager instance;
	public float sfxVolume = 1f;
	AudioSource music;
	AudioSource sfx;

	public static SoundManager Instance {
		get {
			if (instance == null) {
				instance = Utils.CreateKept<SoundManager>();
				// Music loops on its own source, while effects go through PlayOneShot on the
				// second one, so effects overlap each other without cutting the music.
				instance.music = instance.gameObject.AddComponent<AudioSource>();
				instance.music.loop = true;
				instance.sfx = instance.gameObject.AddComponent<AudioSource>();
			}
			return instance;
		}
	}

	public static bool IsSoundMute { get { return PrefManager.GetBool(PrefKey.SoundMute, false); } }

	public static bool IsMusicMute { get { return PrefManager.GetBool(PrefKey.MusicMute, false); } }

	public static void ToggleSound() {
		PrefManager.SetBool(PrefKey.SoundMute, !IsSoundMute);
	}

	/// <summary>
	/// Unmuting restarts music only when playMusic has already set a clip; Play starts that clip
	/// from its beginning.
	/// </summary>
	public static void ToggleMusic() {
		PrefManager.SetBool(PrefKey.MusicMute, !IsMusicMute);
		if (IsMusicMute) {
			Instance.music.Stop();
		} else if (Instance.music.clip != null) {
			Instance.music.Play();
		}
	}

	public void playSfx(string name) {
		playSfx(name, sfxVolume, SoundInterruptType.Interrupt);
	}

	public void playSfx(string name, float volume, SoundInterruptType interrupt) {
		if (!IsSoundMute) {
			sfx.PlayOneShot(Resources.Load<AudioClip>(name), volume);
		}
	}

	public void playMusic(string name) {
		// The clip is stored even while music is muted, so a later ToggleMusic can play it.
		music.clip = Resources.Load<AudioClip>(name);
		if (!IsMusicMute) {
			music.Play();
		}
	}

	public void stopMusic() {
		music.Stop();
	}
}

using UnityEngine;

/// <summary>
/// The one music source, kept across scenes; the mute setting is saved where Profile.LoadSoundMute
/// reads it.
/// </summary>
public class SoundManager : MonoBehaviour {
	public AudioClip fail;

	private static SoundManager instance;
	private AudioSource source;

	public static SoundManager GetInstance() {
		if (instance == null) {
			GameObject go = new GameObject("SoundManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<SoundManager>();
			instance.source = go.AddComponent<AudioSource>();
			instance.source.mute = Profile.LoadSoundMute();
			instance.fail = Resources.Load<AudioClip>("Sounds/fail");
		}
		return instance;
	}

	public bool mute {
		get { return source.mute; }
		set {
			source.mute = value;
			PlayerPrefs.SetInt("soundMute", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	/// <summary>The clip already playing goes on.</summary>
	public void PlayMusic(AudioClip clip) {
		if (source.clip == clip && source.isPlaying) {
			return;
		}
		source.clip = clip;
		source.Play();
	}

	public void StopMusic() {
		source.Stop();
	}

	public void PlayOneShot(AudioClip clip) {
		source.PlayOneShot(clip);
	}
}

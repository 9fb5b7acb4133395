/*
 * Plays effects and looping background music from a static name-to-clip table that Awake fills
 * from the paired inspector arrays, creating AudioSource components on the Instance object lazily;
 * the volume properties write through to storage and call CheckBGM so the music follows each
 * change.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the clip table, the effect sources and the volume settings. The settings are stored under
/// the "BecueTogether" prefix through BelviniaBecueTogetherHelp.
/// </summary>
public class SoundManager : MonoBehaviour {
	static Hashtable Sounds = new Hashtable();
	static AudioSource AS = null;
	static AudioSource hitAS = null;
	static AudioSource BGMAS = null;

	public static SoundManager Instance;
	public const string FileName = "SoundList";
	public const string Filter = "wav|mp3|ogg";

	public AudioClip[] sounds;
	public string[] keys;

	void Awake() {
		Instance = this;
		Init();
	}

	public void Init() {
		for(int i = 0; i < sounds.Length; i++) {
			Sounds[keys[i]] = sounds[i];
		}
	}

	public static AudioClip[] GetAll() {
		AudioClip[] tmp = new AudioClip[Sounds.Count];
		int idx = 0;

		foreach (AudioClip sprite in Sounds.Values) {
			tmp[idx++] = sprite;
		}

		return tmp;
	}

	public static AudioClip Load(string key) {
		return Sounds[key] as AudioClip;
	}

	public static void Play(string key, float pitch = 1f) {
		if (SoundState && SoundValue > 0) {
			// This clip gets its own source that is restarted on each call, so a new hit cuts off
			// the previous one, while other clips overlap through PlayOneShot on the shared
			// source.
			if (key == "杯子落地.wav") {
				if (hitAS == null) {
					hitAS = Instance.gameObject.AddComponent<AudioSource>();
				}
				// The stored level 0–10 maps to a volume of 0.0–1.0, e.g. 7 gives 0.7.
				hitAS.volume = SoundValue / 10.0f;
				hitAS.pitch = pitch;
				hitAS.clip = Load(key);
				hitAS.Play();
			} else {
				if (AS == null) {
					AS = Instance.gameObject.AddComponent<AudioSource>();
				}
				AS.volume = SoundValue / 10.0f;
				AS.pitch = pitch;
				AS.PlayOneShot(Load(key));
			}
		}
	}

	public static void PlayBGM() {
		// Does nothing while a music source exists; CloseBGM destroys it so a later call starts
		// the music afresh.
		if (BGMAS == null) {
			BGMAS = Instance.gameObject.AddComponent<AudioSource>();
			BGMAS.clip = Load("BGM.wav");
			BGMAS.loop = true;
			BGMAS.Play();
			CheckBGM();
		}
	}

	public static void CloseBGM() {
		DestroyImmediate(BGMAS);
		BGMAS = null;
	}

	public static void CheckBGM() {
		if (BGMAS != null) {
			if (SoundState && MusicState && SoundValue > 0) {
				// Music plays at 80% of the effect volume: a level of 5 gives 0.5 × 0.8 = 0.4.
				BGMAS.volume = SoundValue / 10.0f * 0.8f;
			} else {
				BGMAS.volume = 0f;
			}
		}
	}

	public static int SoundValue {
		get {
			return BelviniaBecueTogetherHelp.GetInt("SoundValue", 10);
		}
		set {
			// Out-of-range levels are clamped before saving, so 15 is stored as 10 and -3 as 0.
			BelviniaBecueTogetherHelp.SetInt("SoundValue", Mathf.Clamp(value, 0, 10));
			CheckBGM();
		}
	}

	public static bool SoundState {
		get {
			if (BelviniaBecueTogetherHelp.GetInt("SoundState", 1) > 0) {
				return true;
			}

			return false;
		}
		set {
			if (value) {
				BelviniaBecueTogetherHelp.SetInt("SoundState", 1);
				// Besides the stored flag, this mutes or restores the global listener, silencing
				// every source at once.
				AudioListener.volume = 1;
			} else {
				BelviniaBecueTogetherHelp.SetInt("SoundState", 0);
				AudioListener.volume = 0;
			}
			CheckBGM();
		}
	}

	public static bool MusicState {
		get {
			if (BelviniaBecueTogetherHelp.GetInt("MusicState", 1) > 0) {
				return true;
			}
			return false;
		}
		set {
			// CheckBGM reads MusicState, so turning it off silences the music.
			if (value) {
				BelviniaBecueTogetherHelp.SetInt("MusicState", 1);
			} else {
				BelviniaBecueTogetherHelp.SetInt("MusicState", 0);
			}
			CheckBGM();
		}
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's sounds. Each named clip sits on an AudioSource of a child object called by that
/// name; the manager's own AudioSource plays what play_bgm loads. Music (names with "BGM",
/// "Soundscape" or "Ambiance", and play_bgm) follows the BGM switch, everything else the SFX
/// switch. A switched-off source still plays, muted, so turning the switch back on is heard at
/// once; one-shots from play_sfx are skipped while SFX is off. The switches are kept in
/// PlayerPrefs "SFXStatus" and "BGMStatus" (1 = on); with no key saved, sound is on.
/// </summary>
public class static_audiomanager : MonoSingleton<static_audiomanager>
{
	const string SFX_KEY = "SFXStatus";
	const string BGM_KEY = "BGMStatus";

	private Dictionary<string, AudioSource> _sources;
	private AudioSource _bgmSource;

	public static static_audiomanager getInstance {
		get { return instance; }
	}

	/// <summary>
	/// Holds the source play_bgm uses, which the audio-reactive effects listen to.
	/// </summary>
	public GameObject instance_gameObject {
		get { return gameObject; }
	}

	public override void Init () {
		base.Init();
		_bgmSource = GetComponent<AudioSource>();
		if (_bgmSource == null)
			_bgmSource = gameObject.AddComponent<AudioSource>();
		_bgmSource.playOnAwake = false;

		_sources = new Dictionary<string, AudioSource>();
		foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true)) {
			if (source != _bgmSource && !_sources.ContainsKey(source.name))
				_sources.Add(source.name, source);
		}

		// Saves the defaults, so the settings sliders show what is heard.
		if (!PlayerPrefs.HasKey(SFX_KEY))
			PlayerPrefs.SetInt(SFX_KEY, 1);
		if (!PlayerPrefs.HasKey(BGM_KEY))
			PlayerPrefs.SetInt(BGM_KEY, 1);
		ApplySwitches();
	}

	/// <summary>
	/// Plays the named clip from its start and gives its source, which callers keep to stop,
	/// pause or replay it.
	/// </summary>
	public AudioSource PlayAudio (string clipName) {
		AudioSource source = GetAudio(clipName);
		source.Play();
		return source;
	}

	/// <summary>
	/// The named clip's source, not started. An unknown name gets a silent source of its own (and
	/// a warning once), never null.
	/// </summary>
	public AudioSource GetAudio (string clipName) {
		AudioSource source;
		if (!_sources.TryGetValue(clipName, out source) || source == null) {
			Debug.LogWarning("static_audiomanager: no clip named \"" + clipName + "\"; it stays silent");
			GameObject child = new GameObject(clipName);
			child.transform.SetParent(transform, false);
			source = child.AddComponent<AudioSource>();
			source.playOnAwake = false;
			_sources[clipName] = source;
		}
		source.mute = !IsOn(clipName);
		return source;
	}

	/// <summary>
	/// Loads the clip from Resources and loops it on the manager's own source.
	/// </summary>
	public AudioSource play_bgm (string resourcePath, float volume) {
		AudioClip clip = Resources.Load<AudioClip>(resourcePath);
		if (clip == null)
			Debug.LogWarning("static_audiomanager: no clip at Resources/" + resourcePath);
		_bgmSource.clip = clip;
		_bgmSource.volume = volume;
		_bgmSource.loop = true;
		_bgmSource.mute = !isBGMOn();
		_bgmSource.Play();
		return _bgmSource;
	}

	public void play_sfx (string resourcePath, Vector3 pos) {
		play_sfx(resourcePath, pos, 1f);
	}

	/// <summary>
	/// A one-shot at a point, loaded from Resources; nothing plays while SFX is off.
	/// </summary>
	public void play_sfx (string resourcePath, Vector3 pos, float volume) {
		if (!isSFXOn())
			return;
		AudioClip clip = Resources.Load<AudioClip>(resourcePath);
		if (clip == null) {
			Debug.LogWarning("static_audiomanager: no clip at Resources/" + resourcePath);
			return;
		}
		AudioSource.PlayClipAtPoint(clip, pos, volume);
	}

	public void toggleBGM () {
		setBgmOn(!isBGMOn());
	}

	public void toggleSFX () {
		setSfxOn(!isSFXOn());
	}

	public bool isSFXOn () {
		return PlayerPrefs.GetInt(SFX_KEY, 1) == 1;
	}

	private bool isBGMOn () {
		return PlayerPrefs.GetInt(BGM_KEY, 1) == 1;
	}

	public void setSfxOn (bool on) {
		PlayerPrefs.SetInt(SFX_KEY, on ? 1 : 0);
		PlayerPrefs.Save();
		ApplySwitches();
	}

	public void setBgmOn (bool on) {
		PlayerPrefs.SetInt(BGM_KEY, on ? 1 : 0);
		PlayerPrefs.Save();
		ApplySwitches();
	}

	static bool IsMusic (string clipName) {
		return clipName.Contains("BGM") || clipName.Contains("Soundscape") || clipName.Contains("Ambiance");
	}

	private bool IsOn (string clipName) {
		return IsMusic(clipName) ? isBGMOn() : isSFXOn();
	}

	/// <summary>
	/// Mutes or unmutes every source, playing or not, by the switch it follows.
	/// </summary>
	private void ApplySwitches () {
		_bgmSource.mute = !isBGMOn();
		foreach (KeyValuePair<string, AudioSource> pair in _sources) {
			if (pair.Value != null)
				pair.Value.mute = !IsOn(pair.Key);
		}
	}
}

/*
 * Keeps an inspector-edited array of named sound settings and lets other components attach an
 * AudioSource to an entry by name. Awake builds the name-to-index map that Bind and
 * UpdateAudioSource rely on, so it must run before either is called. Each frame, Update acts on
 * three inspector flags: relink reloads clips from Resources under "Audio/" by clip name,
 * updateName copies each assigned clip's name back into clipName, and allowLiveEdit pushes every
 * entry's settings onto its bound source. The component also runs in edit mode.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class AudioBank : MonoSingleton<AudioBank> {
	[Serializable]
	public struct AudioData {
		public string name;
		public string clipName;
		public AudioClip audioClip;
		public bool mute, playOnAwake, loop;
		[Range(0.0f, 1.0f)]
		public float volume;
		[Range(-3.0f, 3.0f)]
		public float pitch;
		[Range(-1.0f, 1.0f)]
		public float pan;
		[HideInInspector]
		public AudioSource source;
	};

	public bool allowLiveEdit;
	public bool updateName, relink;
	public AudioData[] bank;
	public Dictionary<string, int> bankMap;

	void Awake() {
		bankMap = new Dictionary<string, int>();

		for(int i = 0; i < bank.Length; i++) {
			// Dictionary.Add throws on a repeated name, so every entry name must be unique or
			// Awake stops partway through the map.
			bankMap.Add(bank[i].name, i);
		}
	}

	void Update() {
		if(this.relink) {
			this.relink = false;

			for(int i = 0; i < bank.Length; i++) {
				// Only clip names longer than five characters are reloaded. Resources.Load returns
				// null for a missing asset, and the as cast turns a non-clip asset into null.
				if(bank[i].clipName.Length > 5) {
					bank[i].audioClip = Resources.Load("Audio/" + bank[i].clipName) as AudioClip;
				}
			}
		}

		if(this.updateName) {
			this.updateName = false;

			for(int i = 0; i < bank.Length; i++) {
				if(bank[i].audioClip != null) {
					bank[i].clipName = bank[i].audioClip.name;
				}
			}
		}

		if(allowLiveEdit) {
			for(int i = 0; i < bank.Length; i++) {
				if(bank[i].source == null) {
					continue;
				}

				bank[i].source.clip = bank[i].audioClip;
				bank[i].source.mute = bank[i].mute;
				bank[i].source.playOnAwake = bank[i].playOnAwake;
				bank[i].source.loop = bank[i].loop;
				bank[i].source.volume = bank[i].volume;
				bank[i].source.pitch = bank[i].pitch;
				bank[i].source.pan = bank[i].pan;
			}
		}
	}

	public void UpdateAudioSource(string name) {
		if(bankMap.ContainsKey(name)) {
			// AudioData is a struct, so data is a copy. The AudioSource it holds is a shared
			// reference, so the property writes still reach the live source, and the copy is then
			// stored back.
			AudioData data = bank[bankMap[name]];

			if(data.source != null) {
				data.source.clip = data.audioClip;
				data.source.mute = data.mute;
				data.source.playOnAwake = data.playOnAwake;
				data.source.loop = data.loop;
				data.source.volume = data.volume;
				data.source.pitch = data.pitch;
				data.source.pan = data.pan;
			}

			bank[bankMap[name]] = data;
		}
	}

	public void Bind(string name, AudioSource src) {
		if(bankMap.ContainsKey(name)) {
			// Writing through the array element changes the stored struct itself rather than a
			// copy.
			bank[bankMap[name]].source = src;

			// playOnAwake is applied here by starting playback as soon as the source is bound.
			if(bank[bankMap[name]].playOnAwake) {
				bank[bankMap[name]].source.Play();
			}
		}
		else {
			Debug.LogError("AudioBank: No audio named " + name + " found in the audioBank!");
		}
	}
}

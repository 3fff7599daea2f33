/*
 * Singleton helpers that read an AudioSource's spectrum with a shared FFT window and reduce a bin
 * range to its peak or mean.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioTools : MonoSingleton<AudioTools> {
	public Dictionary<string, AudioSource> audioSourceBank = new Dictionary<string, AudioSource>();
	public FFTWindow window = FFTWindow.BlackmanHarris;

	public float[] GetSpectrum(AudioSource audio, int samples = 2048) {
		return audio.GetSpectrumData(samples, 0, window);
	}

	public float GetPeak(float[] spectrum, int start, int end) {
		float val = 0.0f;

		// end is exclusive and clamped to the array length. An empty or out-of-range span returns
		// 0.
		for(int i = start; i < spectrum.Length && i < end; i++) {
			if(spectrum[i] > val) {
				val = spectrum[i];
			}
		}

		return val;
	}

	public float GetMean(float[] spectrum, int start, int end) {
		float val = 0.0f;
		int i;

		for(i = start; i < spectrum.Length && i < end; i++) {
			val += spectrum[i];
		}

		// i - start counts only the bins actually summed, and the division is skipped when there
		// are none.
		if(i > start) {
			val /= i - start;
		}

		return val;
	}

	public float GetPeak(AudioSource audio, int start, int end) {
		// These overloads always request 1024 bins, unlike GetSpectrum's 2048 default.
		return GetPeak(audio.GetSpectrumData(1024, 0, window), start, end);
	}

	public float GetMean(AudioSource audio, int start, int end) {
		return GetMean(audio.GetSpectrumData(1024, 0, window), start, end);
	}
}

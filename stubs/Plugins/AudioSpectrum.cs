// Stand-in for the audio spectrum component: each frame, the peak level of each frequency band of its source's spectrum.
using UnityEngine;

public class AudioSpectrum : MonoBehaviour
{
    public AudioSource source;
    public int numberOfSamples = 1024;
    public int bandCount = 10;
    /// <summary>The level of each band, low to high; 0 while there is no source.</summary>
    public float[] Levels = new float[10];

    void Awake()
    {
        if (Levels == null || Levels.Length != bandCount) Levels = new float[bandCount];
    }

    void Update()
    {
        if (source == null)
        {
            System.Array.Clear(Levels, 0, Levels.Length);
            return;
        }
        float[] spectrum = source.GetSpectrumData(numberOfSamples, 0, FFTWindow.BlackmanHarris);
        // Bands widen on a log scale: band i covers bins from n^(i/bands) up to n^((i+1)/bands).
        int start = 0;
        for (int i = 0; i < bandCount; i++)
        {
            int end = Mathf.Max(start + 1, Mathf.RoundToInt(Mathf.Pow(spectrum.Length, (i + 1) / (float)bandCount)));
            float peak = 0f;
            for (int bin = start; bin < end && bin < spectrum.Length; bin++) peak = Mathf.Max(peak, spectrum[bin]);
            Levels[i] = peak;
            start = end;
        }
    }
}

/*
 * Draws a bar chart of one AudioSource's spectrum with immediate-mode GUI and flags an event when
 * bar 9 drops below threshold. The flag is held for frameLag GUI passes. BandVol averages the
 * spectrum between two frequencies.
 */
using UnityEngine;

public class AudioTest : MonoBehaviour {
	public AudioSource audio;
	private int nSamples = 1024; //Power of two between 64 and 8192.
	private int frameLag = 30, frameCounter;
	public float[] freqData;
	public float threshold;
	
	// Use this for initialization
	void Start () {
		audio.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		// With a 24000 Hz output rate, the nyquist value in BandVol is 12000 Hz.
		AudioSettings.outputSampleRate = 24000;
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	private float BandVol(float fLow, float fHigh){
		float nyquist = AudioSettings.outputSampleRate * 0.5f;
		
		fLow = Mathf.Clamp(fLow, 20.0f, nyquist);
		fHigh = Mathf.Clamp(fHigh, fLow, nyquist);
		
		freqData = audio.GetSpectrumData(nSamples, 0, FFTWindow.BlackmanHarris);
		
		// Bin index is frequency times bins over nyquist; 1000 Hz gives 1000 × 1024 / 12000 =
		// 85.3, floored to 85.
		int lowBound = (int)Mathf.Floor(fLow * nSamples / nyquist);
		// fHigh equal to nyquist would give index 1024, so it is capped at the last bin.
		int highBound = Mathf.Min((int)Mathf.Floor(fHigh * nSamples / nyquist), nSamples - 1);
		
		float value = 0.0f;
		
		for(int i = lowBound; i <= highBound; i++) {
			value += freqData[i];
		}
		
		// Both bounds are included, so at least one bin is averaged because fHigh is never below
		// fLow.
		return value / (highBound - lowBound + 1);
	}
	
	// GUI
	void OnGUI () {
		freqData = audio.GetSpectrumData(nSamples, 0, FFTWindow.Rectangular);
		int single = 32; //Screen.width is longer
		int div = nSamples / single;
		int level = 0;
		
		// Bins are grouped in runs of 32, giving 1024 / 32 = 32 bars.
		for (int j = 0; (j+single-1) < nSamples; j+= single)
		{
			float max = 0.0f;
			for (int k = 0;k < single;k++)
			{
				max = Mathf.Max(max, freqData[j+k]);
			}
			
			// For peaks below 1 the log is negative, and squaring makes quieter groups taller; a
			// peak of 0.1 gives ln ≈ -2.30 and a height of about 10.6.
			max = Mathf.Log(max);
			
			max = max*max*2;
			
			// A negative height draws the box upward from the bottom edge of the screen.
			GUI.Box(new Rect(level*single, Screen.height,single,-max),"hello");
			
			if (level==9)
			{
				GUI.Box(new Rect(80,10,50,50),""+level+":"+max);
				// Requiring the counter to be zero keeps a running countdown from restarting.
				if ( max < threshold && frameCounter == 0 )
				{
					frameCounter = frameLag;
				}							
			}
			
			level++;
		}
		
		if (frameCounter > 0)
		{
			GUI.Box (new Rect(10,10,50,50), "hello");
			Debug.Log("BOOM");
			frameCounter--;
		}
		
		// Display the volume bar
		GUI.Box(new Rect(0, Screen.height - threshold, Screen.width, 1), "");
	}
}

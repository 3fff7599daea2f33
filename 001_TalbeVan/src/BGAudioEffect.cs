/*
 * Each time the component is enabled, it caches the "BGM" entry from the AudioTools singleton's
 * audioSourceBank and the current skybox material.
 */
using UnityEngine;

public class BGAudioEffect : MonoBehaviour 
{
	public Color matColor;
	public int freqStart;
	public int freqEnd;
	public float minVal;
	public float power = 1;
	public float maxVal = 1;
	
	private AudioSource audio;
	private Material mat;

	// Use this for initialization
	void OnEnable () 
	{
		audio = MonoSingleton<AudioTools>.instance.audioSourceBank["BGM"];
		mat = RenderSettings.skybox;
	}
	
	void Update () 
	{
	}
	
	void OnApplicationQuit()
	{
	}
}

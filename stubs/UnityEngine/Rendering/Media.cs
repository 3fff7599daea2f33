// Stand-in for what plays in Unity: particle systems, animators, meshes and audio. They keep the
// state the code sets and reads (playing, parameters, clip, volume) and show or sound nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer { }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public float duration = 1;
        public bool loop;
        internal bool playing, emitting = true;
        float started;

        /// <summary>One that does not loop stops after its duration.</summary>
        public bool isPlaying => playing && (loop || Time.time - started < duration);
        public bool enableEmission { get => emitting; set => emitting = value; }
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            playing = true;
            started = Time.time;
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) { p.playing = true; p.started = Time.time; }
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.playing = false;
        }
        public void Pause() => playing = false;
        public void Clear() { }
        public void Clear(bool withChildren) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>The state last asked for with Play.</summary>
        public string state { get; private set; }
        public float speed = 1;

        public void Play(string stateName) => state = stateName;
        public void Play(string stateName, int layer) => state = stateName;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color32[] colors32 = new Color32[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];

        public void MarkDynamic() { }
        public void RecalculateBounds() { }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }

        /// <summary>Each vertex normal is the normalized sum of the normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool owned;

        public Mesh mesh
        {
            get
            {
                if (!owned)
                {
                    var m = new Mesh { name = sharedMesh?.name ?? "" };
                    if (sharedMesh != null) { m.vertices = (Vector3[])sharedMesh.vertices.Clone(); m.normals = (Vector3[])sharedMesh.normals.Clone(); m.uv = (Vector2[])sharedMesh.uv.Clone(); m.triangles = (int[])sharedMesh.triangles.Clone(); }
                    sharedMesh = m;
                    owned = true;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; owned = true; }
        }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; } = new Material { name = "Skybox" };
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }
    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

    public class AudioClip : Object
    {
        /// <summary>
        /// This is always zero, unlike Unity, which gives the clip's length in seconds.
        /// </summary>
        public float length => 0;
    }

    public static class AudioSettings
    {
        public static int outputSampleRate { get; set; } = 44100;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public float pan;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public AudioVelocityUpdateMode velocityUpdateMode;
        internal bool playing;

        public bool isPlaying => playing;
        public float time { get; set; }
        /// <summary>
        /// After Play, isPlaying stays true until Pause or Stop, whatever the clip or loop setting,
        /// unlike Unity, where a clip that does not loop stops at its end.
        /// </summary>
        public void Play() => playing = clip != null;
        public void PlayDelayed(float delay) => Play();
        public void Pause() => playing = false;
        public void Stop() => playing = false;
        /// <summary>
        /// The spectrum is always all zeros, since no sound plays here. Unity fills it from the
        /// audio that is playing.
        /// </summary>
        public float[] GetSpectrumData(int numSamples, int channel, FFTWindow window) => new float[numSamples];
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) => Array.Clear(samples, 0, samples.Length);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
}

// Stand-in for Unity's animation, audio, renderer, camera and the static services (Time, Input, Screen,
// PlayerPrefs, Application, Debug, Gizmos, iPhoneUtils), written for the scripts in src/. No blending, no
// sound, no rendering: the states and what was played are kept so the host can read them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Animation states advance only when the host calls Advance, audio sources record the clips
	/// they start instead of sounding them, and Input reports a host-set change as Down or Up only
	/// in the frame whose Time.frameCount matched when BeginFrame applied it.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { A, D }
	public enum iPhoneMovieControlMode { Full, Minimal, CancelOnTouch, Hidden }
	public enum iPhoneMovieScalingMode { None, AspectFit, AspectFill, Fill }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A placeholder clip: a name and a length (1 s unless set).</summary>
	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class AnimationState
	{
		public string name;
		public int layer;
		public WrapMode wrapMode;
		public float speed = 1;
		public float time;
		public float length;
		public bool enabled;
		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour
	{
		internal readonly List<AnimationState> states = new List<AnimationState>();
		WrapMode wrap;
		public WrapMode wrapMode
		{
			get { return wrap; }
			set { wrap = value; foreach (AnimationState s in states) s.wrapMode = value; }
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, length = clip.length, wrapMode = wrap });
		}

		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState state = this[name];
			if (state == null) return false;
			foreach (AnimationState s in states)
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) { s.enabled = false; s.time = 0; }
			state.enabled = true;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		/// <summary>
		/// The fade length is ignored and the clip starts at once, unlike Unity, which blends the
		/// new clip in over fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)
				{
					// PingPong wraps the same way as Loop here, so time always runs forward again
					// from zero, unlike Unity, which plays every second pass backwards.
					if (s.length > 0) s.time = Mathf.Repeat(s.time, s.length);
				}
				else if (s.wrapMode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0, s.length);
				else if (s.speed >= 0 ? s.time >= s.length : s.time <= 0) { s.enabled = false; s.time = 0; }
			}
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Animation a = (Animation)source;
			wrap = a.wrap;
			foreach (AnimationState s in a.states)
				states.Add(new AnimationState { name = s.name, layer = s.layer, wrapMode = s.wrapMode, speed = s.speed, time = s.time, length = s.length, enabled = s.enabled });
		}
	}

	/// <summary>An empty placeholder for a sound: a name and a length.</summary>
	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying;
		/// <summary>Every clip this source started, in order (host-side record).</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void Play() { isPlaying = true; played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			AudioSource a = (AudioSource)source;
			clip = a.clip;
			loop = a.loop;
			volume = a.volume;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
		internal Material Copy()
		{
			Material m = new Material { color = color, name = name };
			foreach (KeyValuePair<string, Vector2> o in offsets) m.offsets[o.Key] = o.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			enabled = ((Renderer)source).enabled;
			material = ((Renderer)source).material.Copy();
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>The camera on the first active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go && go.activeSelf && !go.isPrefab && go.tag == "MainCamera" && go.camera) return go.camera;
				return null;
			}
		}
	}

	public class LensFlare : Behaviour { }

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		public static int frameCount;
		internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1; frameCount = 0; }
	}

	/// <summary>Keys, buttons, axes and the finger's screen position as the host sets them; a change shows as Down or Up for one frame.</summary>
	public static class Input
	{
		static readonly Dictionary<string, bool> held = new Dictionary<string, bool>();
		static readonly Dictionary<string, int> changed = new Dictionary<string, int>();
		static readonly Dictionary<string, bool> pending = new Dictionary<string, bool>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; internal set; }

		internal static void Set(string name, bool down) { pending[name] = down; }
		internal static void BeginFrame()
		{
			foreach (KeyValuePair<string, bool> p in pending)
			{
				bool was;
				held.TryGetValue(p.Key, out was);
				if (was != p.Value) changed[p.Key] = Time.frameCount;
				held[p.Key] = p.Value;
			}
			pending.Clear();
		}
		internal static void Reset() { held.Clear(); changed.Clear(); pending.Clear(); axes.Clear(); mousePosition = Vector3.zero; }

		static bool Held(string name) { bool v; return held.TryGetValue(name, out v) && v; }
		static bool Changed(string name) { int f; return changed.TryGetValue(name, out f) && f == Time.frameCount; }

		public static bool GetKey(KeyCode key) { return Held("key:" + key); }
		public static bool GetButtonDown(string name) { return Held(name) && Changed(name); }
		public static bool GetButtonUp(string name) { return !Held(name) && Changed(name); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 960 by 640 and dpi stays 0 unless the host changes them, unlike
		/// Unity, which reports the device's screen.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
		public static float dpi;
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName = "";
		/// <summary>At the end of the frame every scene object goes and the host's builder for that level runs.</summary>
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Host.Log.Add(text);
			Console.WriteLine(text);
		}
		public static void LogError(object message)
		{
			string text = "Error: " + message;
			Host.Errors.Add(text);
			Log(text);
		}
		/// <summary>
		/// Draws nothing here, unlike Unity, which shows the line in the scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing here, unlike Unity, which shows the icon in the scene view.
		/// </summary>
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public static class iPhoneUtils
	{
		/// <summary>Logs the movie instead of playing it.</summary>
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode, iPhoneMovieScalingMode scalingMode)
		{
			Debug.Log("PlayMovie " + path);
		}
	}
}

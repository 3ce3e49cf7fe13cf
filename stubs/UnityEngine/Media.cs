// Stand-in for the engine (UnityEngine): animation, sound, effects, lines, lights, materials and loaded
// resources. Not the engine; see README.md. A clip moves transforms by the curves set on it; any other clip and
// every sound is a blank placeholder of one fixed length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationState
	{
		/// <summary>A clip without curves plays for this long at speed 1.</summary>
		public const float ClipLength = 1f;
		internal Animation owner;
		internal AnimationClip clip;
		internal bool on;
		internal float startTime;
		public float speed = 1f;
		public float weight = 1f;
		public WrapMode wrapMode = WrapMode.Default;

		WrapMode Mode { get { return wrapMode == WrapMode.Default ? owner.wrapMode : wrapMode; } }
		internal bool Loops { get { return Mode == WrapMode.Loop || Mode == WrapMode.PingPong || Mode == WrapMode.ClampForever; } }
		internal float length { get { return clip != null ? clip.length : ClipLength; } }

		/// <summary>Where in its clip the state is: a looping clip starts over, the others hold their end.</summary>
		internal float ClipTime { get { return Mode == WrapMode.Loop ? time % length : Math.Min(time, length); } }

		public float time
		{
			get { return (Time.time - startTime) * speed; }
			set { startTime = Time.time - value / (speed == 0 ? 1 : speed); }
		}

		/// <summary>Enabling a state plays it.</summary>
		public bool enabled
		{
			get { return playing; }
			set { if (value && !playing) startTime = Time.time; on = value; }
		}

		/// <summary>A clip that does not loop stops at the engine's animation step after its length (Animation.Tick).</summary>
		internal bool playing { get { return on; } }
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode = WrapMode.Default;
		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] string last = "default";
		AnimationClip[] clips = new AnimationClip[0];
		string[] clipNames = new string[0];

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					int i = Array.IndexOf(clipNames, name);
					states[name] = s = new AnimationState { owner = this, clip = i < 0 ? null : clips[i] };
				}
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			Array.Resize(ref clips, clips.Length + 1);
			Array.Resize(ref clipNames, clipNames.Length + 1);
			clips[clips.Length - 1] = clip;
			clipNames[clipNames.Length - 1] = newName;
			this[newName].clip = clip;
		}

		public bool isPlaying { get { foreach (var s in states.Values) if (s.playing) return true; return false; } }
		public bool IsPlaying(string name) { return this[name].playing; }

		public bool Play() { return Play(last); }
		public bool Play(string name)
		{
			Stop();
			last = name;
			AnimationState s = this[name];
			s.on = true;
			s.startTime = Time.time;
			return true;
		}

		/// <summary>Fades to the clip: the others stop; a clip already playing goes on.</summary>
		public void CrossFade(string name)
		{
			foreach (var pair in states) if (pair.Key != name) pair.Value.on = false;
			if (!IsPlaying(name)) Play(name);
		}

		public void Stop() { foreach (var s in states.Values) s.on = false; }

		/// <summary>
		/// The engine's animation step, after the scripts' Update: playing clips pose the transforms; clips past
		/// their length stop in their last pose, so scripts see it the next frame.
		/// </summary>
		internal override void Tick(float dt)
		{
			foreach (var s in states.Values)
			{
				if (!s.on) continue;
				if (s.clip != null) s.clip.Sample(transform, s.ClipTime);
				if (!s.Loops && s.time >= s.length) s.on = false;
			}
		}
	}

	/// <summary>Curves on the local position and rotation of the transform at a path under the animated object ("" for itself).</summary>
	public class AnimationClip : Object
	{
		class Curve { public string path, property; public AnimationCurve curve; }
		readonly List<Curve> curves = new List<Curve>();

		/// <summary>The time of its last key.</summary>
		internal float length;

		/// <summary>The property is "localPosition.x" (.y, .z) or "localRotation.x" (.y, .z, .w) of a Transform.</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add(new Curve { path = relativePath, property = propertyName, curve = curve });
			foreach (Keyframe k in curve.keys) length = Math.Max(length, k.time);
		}

		/// <summary>Poses the transforms as the curves are at that time; a rotation's four values are normalized together.</summary>
		internal void Sample(Transform root, float time)
		{
			var turned = new HashSet<Transform>();
			foreach (Curve c in curves)
			{
				Transform t = root;
				foreach (string name in c.path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
					t = t == null ? null : t.children.Find(child => child.name == name);
				if (t == null) continue;
				float v = c.curve.Evaluate(time);
				switch (c.property)
				{
					case "localPosition.x": t.localPosition.x = v; break;
					case "localPosition.y": t.localPosition.y = v; break;
					case "localPosition.z": t.localPosition.z = v; break;
					case "localRotation.x": t.localRotation.x = v; turned.Add(t); break;
					case "localRotation.y": t.localRotation.y = v; turned.Add(t); break;
					case "localRotation.z": t.localRotation.z = v; turned.Add(t); break;
					case "localRotation.w": t.localRotation.w = v; turned.Add(t); break;
				}
			}
			foreach (Transform t in turned)
			{
				Quaternion q = t.localRotation;
				float n = (float)Math.Sqrt(Quaternion.Dot(q, q));
				t.localRotation = new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
			}
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>Straight between its keys; the end keys' values outside them.</summary>
		public float Evaluate(float t)
		{
			if (keys == null || keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
				}
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		[NonSerialized] bool on;
		[NonSerialized] float startTime, pausedAt = -1;

		/// <summary>Each Play is reported to the host.</summary>
		public void Play()
		{
			if (clip == null) return;
			startTime = pausedAt >= 0 ? Time.time - pausedAt : Time.time;
			pausedAt = -1;
			on = true;
			if (Host.soundPlayed != null) Host.soundPlayed(this);
		}
		public void Stop() { on = false; pausedAt = -1; }
		public void Pause() { if (isPlaying) pausedAt = time; on = false; }
		public bool isPlaying { get { return on && clip != null && (loop || Time.time - startTime < clip.length); } }
		public float time { get { return on && clip != null ? (Time.time - startTime) % clip.length : 0; } }
	}

	public class ParticleSystem : Component
	{
		public int playCount;
		public void Play() { playCount++; }
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		public bool useWorldSpace = true;
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class Light : Behaviour { }

	public static class Resources
	{
		/// <summary>A placeholder texture of that name.</summary>
		public static Object Load(string name) { return new Texture { name = name }; }
	}
}

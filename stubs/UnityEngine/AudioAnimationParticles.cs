// Plain stand-in for the Unity engine: audio as state, Animation playing clips with events over time, and a recording ParticleEmitter.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A named sound (no samples are held).</summary>
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; } = 44100;
		public float length => frequency > 0 ? (float)samples / frequency : 0f;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
	}

	/// <summary>Play sets isPlaying and Stop clears it (also when the object is deactivated); playOnAwake plays on enable.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public bool isPlaying { get; private set; }
		/// <summary>Clips given to PlayOneShot, in order (a record).</summary>
		public List<AudioClip> PlayedOneShots { get; private set; } = new List<AudioClip>();
		internal override void OnCloned() { base.OnCloned(); PlayedOneShots = new List<AudioClip>(); isPlaying = false; }
		internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
		internal override void EngineDisable() => Stop();
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => PlayedOneShots.Add(clip);
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName, stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	/// <summary>A clip asset. The scene gives it its length and events (length is settable here, unlike Unity).</summary>
	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public float length { get; set; }
		/// <summary>Default plays once.</summary>
		public WrapMode wrapMode { get; set; }
		public AnimationEvent[] events => m_Events.ToArray();
		public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
	}

	public sealed class AnimationState
	{
		internal bool m_Fresh;
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length => clip != null ? clip.length : 0f;
		public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
	}

	/// <summary>
	/// Named clip states. Each frame (Engine.Step) a playing state advances by deltaTime * speed and sends the events of
	/// its clip whose time it crosses to this object, as SendMessage does; a Once clip then stops with its time back at 0.
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		internal override void OnCloned()
		{
			base.OnCloned();
			m_States = m_States.ConvertAll(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed, wrapMode = s.wrapMode });
		}
		internal override void EngineEnable() { if (playAutomatically && clip != null && !isPlaying) Play(); }
		internal override void EngineDisable() => Stop();

		public AnimationState this[string name] => m_States.Find(s => s.name == name);
		public void AddClip(AnimationClip clip, string newName)
		{
			var s = this[newName];
			if (s == null) m_States.Add(s = new AnimationState { name = newName });
			s.clip = clip;
		}
		public int GetClipCount() => m_States.Count;
		public IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();
		public bool isPlaying => m_States.Exists(s => s.enabled);
		public bool IsPlaying(string name) => this[name]?.enabled == true;

		/// <summary>Plays the default clip (a state is added for it if none holds it).</summary>
		public bool Play()
		{
			if (clip == null) return false;
			var s = m_States.Find(x => x.clip == clip);
			if (s == null) AddClip(clip, clip.name);
			return Play(s?.name ?? clip.name);
		}
		/// <summary>Stops the other states and plays this one from its current time (0 unless set or already playing).</summary>
		public bool Play(string animation)
		{
			var s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (var o in m_States) if (o != s && o.enabled) { o.enabled = false; o.time = 0f; }
			if (!s.enabled) s.enabled = s.m_Fresh = true;
			return true;
		}
		public bool CrossFade(string animation) => Play(animation);
		public void Stop() { foreach (var s in m_States) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (var s in m_States) s.time = 0f; }
		public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0f; }

		internal void Advance(float deltaTime)
		{
			foreach (var s in m_States.ToArray())
			{
				if (!s.enabled || s.clip == null) continue;
				var wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip.wrapMode;
				bool loop = wrap == WrapMode.Loop || wrap == WrapMode.PingPong, fresh = s.m_Fresh;
				float len = s.length, prev = s.time, next = prev + deltaTime * s.speed;
				if (!loop) next = Math.Min(next, len);
				// events at the times crossed, in every cycle for a looping clip; a state that just started also sends those at its start time
				var fire = new List<(float, AnimationEvent)>();
				for (int k = loop && len > 0f ? (int)Math.Floor(prev / len) : 0, last = loop && len > 0f ? (int)Math.Floor(next / len) : 0; k <= last; k++)
					foreach (var e in s.clip.events)
					{
						float t = k * len + e.time;
						if ((fresh ? t >= prev : t > prev) && t <= next) fire.Add((t, e));
					}
				fire.Sort((a, b) => a.Item1.CompareTo(b.Item1));
				s.m_Fresh = false;
				if (!loop && wrap != WrapMode.ClampForever && next >= len) { s.enabled = false; s.time = 0f; }
				else s.time = next;
				foreach (var (_, e) in fire)
					if (!Engine.SendMessage(gameObject, e.functionName, e, true, SendMessageOptions.DontRequireReceiver))
						Debug.LogError("AnimationEvent '" + e.functionName + "' on '" + name + "' has no receiver!");
			}
		}
	}

	public struct EmittedParticle
	{
		public Vector3 position, velocity;
		public float size, energy, rotation, angularVelocity;
		public Color color;
	}

	/// <summary>Each particle emitted is appended to Emitted (a record; ClearParticles empties it). Particles are not simulated.</summary>
	public class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
		public bool emit { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public Vector3 worldVelocity { get; set; }
		public Vector3 localVelocity { get; set; }
		public Vector3 rndVelocity { get; set; }
		public List<EmittedParticle> Emitted { get; private set; } = new List<EmittedParticle>();
		public int particleCount => Emitted.Count;
		internal override void OnCloned() => Emitted = new List<EmittedParticle>();

		public void Emit() => Emit((int)Math.Round(Random.Range(minEmission, maxEmission)));
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				Emit(transform.position, worldVelocity + transform.TransformDirection(localVelocity) + Vector3.Scale(Random.insideUnitSphere, rndVelocity), Random.Range(minSize, maxSize), Random.Range(minEnergy, maxEnergy), Color.white);
		}
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation = 0f, float angularVelocity = 0f) =>
			Emitted.Add(new EmittedParticle { position = pos, velocity = velocity, size = size, energy = energy, color = color, rotation = rotation, angularVelocity = angularVelocity });
		public void ClearParticles() => Emitted.Clear();
	}
}

// Plain stand-in for Unity's engine: animation with placeholder clips (a name and a length) and silent audio.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public string name;
		public float time, speed = 1, length;
		internal bool playing;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		internal override void Cloned() { states = states.ToDictionary(s => s.Key, s => new AnimationState { name = s.Key, length = s.Value.length }); }

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { name = newName, length = clip.length }; }

		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }

		public bool isPlaying { get { return states.Values.Any(s => s.playing); } }

		AnimationState Find(string name)
		{
			AnimationState s = this[name];
			if (s == null) Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!");
			return s;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string animation)
		{
			AnimationState s = Find(animation);
			if (s == null) return false;
			foreach (AnimationState other in states.Values) if (other != s) other.playing = false;
			if (!s.playing) s.time = 0;
			s.playing = true;
			return true;
		}

		/// <summary>
		/// Switches at once and ignores fadeLength; Unity blends the states over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }
		public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0; }
		/// <summary>
		/// Does nothing in this stub; Unity's Sample applies the current animation state to the
		/// object.
		/// </summary>
		public void Sample() { }
		public void Stop() { foreach (AnimationState s in states.Values) Stop(s.name); }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) { s.playing = false; s.time = 0; } }

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states.Values.Where(s => s.playing))
			{
				s.time += dt * s.speed;
				if (s.time > s.length) s.playing = false;
			}
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>The clip that PlayOneShot played last.</summary>
		public AudioClip lastOneShot;

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
	}
}

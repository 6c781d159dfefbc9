// Stand-in for the engine's Animation component, AnimationState and AnimationClip: named clips of a length
// that play in scaled time; a clip may name a function sent to its object (SendMessage) when it ends, as
// the engine's animation events do. Clips that loop never end. No curves are animated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default, Loop }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal string endEvent;
		internal object endArgument;

		/// Stand-in-only: a clip of a name and length; endEvent (with an int, float or string argument or
		/// none) is sent to the animated object when the clip ends.
		public AnimationClip(string name, float length, string endEvent = null, object endArgument = null)
		{
			this.name = name;
			this.length = length;
			this.endEvent = endEvent;
			this.endArgument = endArgument;
		}
	}

	public class AnimationState
	{
		internal bool playing;
		internal AnimationClip clip;
		public string name;
		public float speed = 1;
		public float time;

		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;
		public bool playAutomatically = true;

		/// The default clip; setting it also adds it.
		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && this[value.name] == null) AddClip(value, value.name);
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { clip = clip, name = newName });
			if (defaultClip == null) defaultClip = clip;
		}

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		public bool isPlaying { get { return states.Exists(s => s.playing); } }

		public bool Play()
		{
			return defaultClip != null && Play(states.Find(s => s.clip == defaultClip)?.name ?? defaultClip.name);
		}

		/// Stops the other clips; a clip already playing goes on without rewinding.
		public bool Play(string animation)
		{
			var state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (var s in states)
				if (s != state && s.playing) Rewind(s);
			state.playing = true;
			return true;
		}

		public void Stop()
		{
			foreach (var s in states) Rewind(s);
		}

		static void Rewind(AnimationState s)
		{
			s.playing = false;
			s.time = 0;
		}

		internal override void Hook(string message)
		{
			if (message == "OnEnable" && playAutomatically) Play();
			if (message == "OnDisable") Stop();
		}

		internal void Advance(float dt)
		{
			foreach (var s in states.ToArray())
			{
				if (!s.playing) continue;
				s.time += dt * s.speed;
				if (s.clip.wrapMode == WrapMode.Loop)
				{
					if (s.length > 0) s.time = (s.time % s.length + s.length) % s.length;
					continue;
				}
				if (s.speed >= 0 ? s.time < s.length : s.time > 0) continue;
				Rewind(s);
				if (s.clip.endEvent != null) go.SendMessage(s.clip.endEvent, s.clip.endArgument);
				if (!live) return;
			}
		}
	}
}

// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip, WrapMode (named clips with a length, one layer).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class AnimationClip : Object
	{
		// Seconds; set by whoever builds the clip (there are no curves here).
		public float length { get; set; }

		public WrapMode wrapMode { get; set; }
	}

	[Serializable]
	public class AnimationState
	{
		AnimationClip m_Clip;

		internal AnimationState(AnimationClip clip, string name)
		{
			m_Clip = clip;
			this.name = name;
			wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public string name { get; private set; }

		public float time { get; set; }

		public float speed { get; set; } = 1f;

		public float length
		{
			get { return m_Clip != null ? m_Clip.length : 0f; }
		}

		public WrapMode wrapMode { get; set; }

		// True while the state plays.
		public bool enabled { get; set; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States)
					if (s.enabled)
						return true;
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = Find(newName);
			if (old != null)
				m_States.Remove(old);
			m_States.Add(new AnimationState(clip, newName));
		}

		// Starts the clip (from the beginning unless it already plays) and stops the others.
		public bool Play(string animation)
		{
			AnimationState target = Find(animation);
			if (target == null)
				return false;
			foreach (AnimationState s in m_States)
				if (s != target)
					StopState(s);
			if (!target.enabled)
			{
				target.time = 0f;
				target.enabled = true;
			}
			return true;
		}

		// No blending here: the fade is instant.
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States)
				StopState(s);
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.enabled;
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.GetEnumerator();
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States)
				if (s.name == name)
					return s;
			return null;
		}

		static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
		}

		void Advance(float dt)
		{
			foreach (AnimationState s in m_States)
			{
				if (!s.enabled)
					continue;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
					continue;
				if ((s.speed >= 0f && s.time >= s.length) || (s.speed < 0f && s.time <= 0f))
					StopState(s);
			}
		}

		// Every enabled Animation of an active object moves on by dt (the host calls it each frame).
		internal static void AdvanceAll(float dt)
		{
			Animation[] all = (Animation[])FindObjectsOfType(typeof(Animation));
			foreach (Animation a in all)
				if (a.enabled) a.Advance(dt);
		}
	}
}

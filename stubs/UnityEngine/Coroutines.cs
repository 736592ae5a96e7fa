// Stand-in for the Unity engine: yield instructions and the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, FixedUpdate }

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal bool m_Done;
		internal Wait m_Wait;
		internal float m_ResumeAt;
		internal int m_LastFrame;
		internal int m_LastFixedStep;

		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Active = new List<Coroutine>();
		static int s_FixedStep;

		/// <summary>
		/// No activity check here, whereas Unity logs an error and does not start a coroutine whose
		/// game object is inactive.
		/// </summary>
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			s_Active.Add(c);
			owner.m_Coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.m_Done)
			{
				Finish(c);
				return;
			}
			c.m_LastFrame = Time.frameCount;
			c.m_LastFixedStep = s_FixedStep;
			object current = c.m_Routine.Current;
			// Any other yielded value, including a Coroutine, resumes in the next frame here,
			// whereas Unity waits for a yielded Coroutine to finish.
			if (current is WaitForSeconds)
			{
				c.m_Wait = Coroutine.Wait.Seconds;
				c.m_ResumeAt = Time.time + ((WaitForSeconds)current).m_Seconds;
			}
			else if (current is WaitForFixedUpdate)
				c.m_Wait = Coroutine.Wait.FixedUpdate;
			else
				c.m_Wait = Coroutine.Wait.NextFrame;
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			s_Active.Remove(c);
			c.m_Owner.m_Coroutines.Remove(c);
		}

		static bool Alive(Coroutine c)
		{
			MonoBehaviour o = c.m_Owner;
			return !o.m_Destroyed && o.m_GameObject != null && o.m_GameObject.IsActiveInHierarchy;
		}

		// After Update: coroutines waiting for the next frame or for their seconds.
		internal static void RunFrame()
		{
			foreach (Coroutine c in s_Active.ToArray())
			{
				if (c.m_Done) continue;
				if (!Alive(c)) { Finish(c); continue; }
				if (c.m_LastFrame == Time.frameCount) continue;
				switch (c.m_Wait)
				{
					case Coroutine.Wait.NextFrame:
						Step(c);
						break;
					case Coroutine.Wait.Seconds:
						if (Time.time >= c.m_ResumeAt) Step(c);
						break;
				}
			}
		}

		// After each FixedUpdate step.
		internal static void RunFixed()
		{
			s_FixedStep++;
			foreach (Coroutine c in s_Active.ToArray())
			{
				if (c.m_Done || c.m_Wait != Coroutine.Wait.FixedUpdate || c.m_LastFixedStep == s_FixedStep) continue;
				if (!Alive(c)) { Finish(c); continue; }
				Step(c);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in owner.m_Coroutines.ToArray())
			{
				c.m_Done = true;
				s_Active.Remove(c);
			}
			owner.m_Coroutines.Clear();
		}

		internal static void Clear()
		{
			foreach (Coroutine c in s_Active) c.m_Done = true;
			s_Active.Clear();
		}
	}
}

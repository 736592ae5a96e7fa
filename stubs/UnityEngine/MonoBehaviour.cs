// Stand-in for the Unity engine: the scripts' base class, its messages (called by name) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal bool m_Awoken;
		internal bool m_Started;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		// The message method by name at any access level, declared on the script's class or a base class.
		internal static MethodInfo FindMessage(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!s_Messages.TryGetValue(type, out byName))
			{
				byName = new Dictionary<string, MethodInfo>();
				s_Messages[type] = byName;
			}
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					// Apart from OnApplicationFocus(bool), a message method with parameters is
					// never found. So OnApplicationPause(bool) or OnCollisionEnter(Collision) is
					// not called here, though Unity calls both.
					if (ps.Length == 0 || (ps.Length == 1 && name == "OnApplicationFocus" && ps[0].ParameterType == typeof(bool)))
					{
						found = m;
						break;
					}
				}
			}
			byName[name] = found;
			return found;
		}

		internal bool HasMessage(string name) { return FindMessage(GetType(), name) != null; }

		// Calls the message if the script has it; an exception is logged and the caller goes on.
		internal object SendMessageByName(string name, params object[] args)
		{
			MethodInfo m = FindMessage(GetType(), name);
			if (m == null) return null;
			try
			{
				return m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return null;
		}

		// First activation: Awake once, then OnEnable when enabled.
		internal void Activate()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				SendMessageByName("Awake");
			}
			if (m_Enabled && !m_Destroyed && m_GameObject.IsActiveInHierarchy) SendMessageByName("OnEnable");
		}

		internal bool IsRunning
		{
			get { return !m_Destroyed && m_Awoken && m_Enabled && m_GameObject != null && m_GameObject.IsActiveInHierarchy; }
		}

		internal void StartIfNeeded()
		{
			if (m_Started || !IsRunning) return;
			m_Started = true;
			IEnumerator routine = SendMessageByName("Start") as IEnumerator;
			if (routine != null) StartCoroutine(routine);
		}

		// Sends a frame message, calling Start first if it has not run yet.
		internal void SendFrameMessage(string name)
		{
			if (!IsRunning) return;
			StartIfNeeded();
			if (IsRunning) SendMessageByName(name);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (m_GameObject == null || !m_GameObject.IsActiveInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = null;
			for (Type t = GetType(); t != null && m == null; t = t.BaseType)
				m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = m.Invoke(this, null) as IEnumerator;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			return routine == null ? null : StartCoroutine(routine);
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}
	}
}

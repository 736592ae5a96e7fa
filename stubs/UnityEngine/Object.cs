// Stand-in for the Unity engine: the base of engine objects, Unity's null, Destroy, Instantiate and the finders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		static int s_nextId;

		int m_InstanceID;
		string m_Name = "";
		internal bool m_Destroyed;

		/// <summary>
		/// IDs count up from 1 in creation order, so they are always positive. Unity gives objects
		/// created at runtime negative instance IDs.
		/// </summary>
		public Object()
		{
			m_InstanceID = ++s_nextId;
		}

		public string name
		{
			get { return GetNameInternal(); }
			set { SetNameInternal(value); }
		}

		internal virtual string GetNameInternal() { return m_Name; }
		internal virtual void SetNameInternal(string value) { m_Name = value; }

		public int GetInstanceID() { return m_InstanceID; }

		internal void NewInstanceID() { m_InstanceID = ++s_nextId; }

		public override int GetHashCode() { return m_InstanceID; }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && (object)o == null) return false;
			return CompareBaseObjects(this, o);
		}

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

		static bool CompareBaseObjects(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
		public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			EngineHost.QueueDestroy(obj);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		// The first active object of the type (components of active game objects only).
		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = EnumerateLive(type, true);
			return found.Count > 0 ? found[0] : null;
		}

		// An array whose element type is exactly the type asked for.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = EnumerateLive(type);
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
			return (Object[])array;
		}

		internal static List<Object> EnumerateLive(Type type, bool firstOnly = false)
		{
			List<Object> found = new List<Object>();
			bool wantGameObjects = type.IsAssignableFrom(typeof(GameObject));
			List<GameObject> all = GameObject.s_All;
			for (int i = 0; i < all.Count; i++)
			{
				GameObject go = all[i];
				if (go.m_Destroyed || !go.IsActiveInHierarchy) continue;
				if (wantGameObjects)
				{
					found.Add(go);
					if (firstOnly) return found;
				}
				List<Component> comps = go.m_Components;
				for (int k = 0; k < comps.Count; k++)
				{
					if (comps[k].m_Destroyed || !type.IsInstanceOfType(comps[k])) continue;
					found.Add(comps[k]);
					if (firstOnly) return found;
				}
			}
			return found;
		}
	}
}

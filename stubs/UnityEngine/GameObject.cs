// Stand-in for the Unity engine: the game object, its components, activity and the scene registry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class GameObject : Object
	{
		// Every live game object, in creation order (the scene and the prefabs).
		internal static readonly List<GameObject> s_All = new List<GameObject>();

		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsPrefab;

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			Attach(m_Transform);
			s_All.Add(this);
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any int is accepted here. Unity rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }

		/// <summary>
		/// Any string is stored here. Unity throws when the tag has not been defined in its tag
		/// list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		// The old API: reads whether the object is active in the hierarchy, sets its own flag.
		public bool active
		{
			get { return IsActiveInHierarchy; }
			set
			{
				if (m_ActiveSelf == value) return;
				ChangeActivity(this, delegate { m_ActiveSelf = value; });
			}
		}

		internal bool ActiveChain
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		internal GameObject Root
		{
			get
			{
				Transform t = m_Transform;
				while (t.m_Parent != null) t = t.m_Parent;
				return t.m_GameObject;
			}
		}

		// Active itself, every parent active, and in the scene (not a prefab).
		internal bool IsActiveInHierarchy
		{
			get { return !m_Destroyed && ActiveChain && !Root.m_IsPrefab; }
		}

		// Runs a change of activity or hierarchy and sends OnEnable/OnDisable (and a first Awake) where it changed.
		internal static void ChangeActivity(GameObject subtreeRoot, Action change)
		{
			List<GameObject> subtree = new List<GameObject>();
			subtreeRoot.CollectSubtree(subtree, true);
			bool[] before = new bool[subtree.Count];
			for (int i = 0; i < subtree.Count; i++) before[i] = subtree[i].IsActiveInHierarchy;
			change();
			for (int i = 0; i < subtree.Count; i++)
			{
				GameObject go = subtree[i];
				bool now = go.IsActiveInHierarchy;
				if (now == before[i]) continue;
				if (now) go.SendActivated();
				else go.SendDeactivated();
			}
		}

		internal void SendActivated()
		{
			if (EngineHost.s_Loading) return;
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed && IsActiveInHierarchy) mb.Activate();
			}
		}

		internal void SendDeactivated()
		{
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				mb.StopAllCoroutines();
				if (mb.m_Awoken && mb.enabled) mb.SendMessageByName("OnDisable");
			}
		}

		internal void CollectSubtree(List<GameObject> list, bool includeInactive)
		{
			if (!includeInactive && !m_ActiveSelf) return;
			list.Add(this);
			foreach (Transform child in m_Transform.m_Children)
				child.m_GameObject.CollectSubtree(list, includeInactive);
		}

		void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		internal void AttachSilently(Component c) { Attach(c); }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			// Only the first type of each RequireComponent (m_Type0) is added here. Unity adds
			// every type the attribute names.
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Serialization.FillDefaults(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && IsActiveInHierarchy && !EngineHost.s_Loading) mb.Activate();
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		// Itself and its children, skipping inactive ones.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> result = new List<T>();
			if (!ActiveChain) return result.ToArray();
			List<GameObject> list = new List<GameObject>();
			CollectSubtree(list, false);
			foreach (GameObject go in list)
				foreach (Component c in go.m_Components)
					if (c is T) result.Add((T)(object)c);
			return result.ToArray();
		}

		// An active object in the scene by name; a name with '/' is a path from a root object.
		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in s_All)
				{
					if (go.m_Destroyed || go.m_Transform.m_Parent != null || go.name != rootName || !go.IsActiveInHierarchy) continue;
					if (slash < 0) return go;
					Transform t = go.m_Transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.IsActiveInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in s_All)
				if (!go.m_Destroyed && go.name == name && go.IsActiveInHierarchy) return go;
			return null;
		}
	}
}

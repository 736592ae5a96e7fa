// Stand-in for the Unity engine: the base of the components attached to a game object.
namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }

		/// <summary>
		/// Read-only here, whereas Unity's Component.tag can also be set, changing the game
		/// object's tag.
		/// </summary>
		public string tag { get { return m_GameObject.tag; } }

		internal override string GetNameInternal() { return m_GameObject == null ? base.GetNameInternal() : m_GameObject.name; }

		internal override void SetNameInternal(string value)
		{
			if (m_GameObject == null) base.SetNameInternal(value);
			else m_GameObject.name = value;
		}

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
	}
}

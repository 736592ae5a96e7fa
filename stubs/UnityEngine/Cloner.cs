// Stand-in for the Unity engine: Instantiate's copy of an object and its hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Components are copied field by field, a script's serialized fields only (as Unity's serializer copies them).
	// References to objects inside the copied hierarchy go to the copies; lists, arrays and [Serializable] plain
	// objects are copied by value; other references are shared.
	// The engine's own components (declared in this assembly) get their collections and helper objects copied too.
	internal sealed class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		readonly Dictionary<object, object> m_Map = new Dictionary<object, object>(ReferenceComparer.Instance);

		internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null) go = comp.gameObject;
			if (go == null)
			{
				// Other objects, such as a ScriptableObject, are copied shallowly here, so lists
				// and arrays are shared with the original, whereas Unity's Instantiate copies
				// their serialized data into new lists and arrays.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.NewInstanceID();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Cloner cloner = new Cloner();
			GameObject root = cloner.CloneHierarchy(go);
			root.name = go.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			List<GameObject> subtree = new List<GameObject>();
			root.CollectSubtree(subtree, true);
			foreach (GameObject g in subtree)
				if (g.IsActiveInHierarchy) g.SendActivated();
			return comp != null ? (Object)cloner.m_Map[comp] : root;
		}

		GameObject CloneHierarchy(GameObject source)
		{
			// first every object and component, so that references can be mapped
			List<GameObject> originals = new List<GameObject>();
			source.CollectSubtree(originals, true);
			foreach (GameObject o in originals)
			{
				GameObject c = new GameObject(o.name);
				c.m_ActiveSelf = o.m_ActiveSelf;
				c.tag = o.tag;
				c.layer = o.layer;
				m_Map[o] = c;
				m_Map[o.transform] = c.transform;
				foreach (Component oc in o.m_Components)
				{
					if (oc is Transform) continue;
					Component cc = (Component)Activator.CreateInstance(oc.GetType(), true);
					c.AttachSilently(cc);
					m_Map[oc] = cc;
				}
			}
			foreach (GameObject o in originals)
			{
				GameObject c = (GameObject)m_Map[o];
				Transform ot = o.transform, ct = c.transform;
				if (o != source) ct.SetParentSilently((Transform)m_Map[ot.m_Parent]);
				// the copy of the root has no parent and keeps the original's world position and rotation
				ct.localPosition = o == source ? ot.position : ot.localPosition;
				ct.localRotation = o == source ? ot.rotation : ot.localRotation;
				ct.localScale = ot.localScale;
				foreach (Component oc in o.m_Components)
				{
					if (oc is Transform) continue;
					Component cc = (Component)m_Map[oc];
					Behaviour ob = oc as Behaviour;
					if (ob != null) ((Behaviour)cc).m_Enabled = ob.m_Enabled;
					CopyFields(oc, cc, oc.GetType());
				}
			}
			return (GameObject)m_Map[source];
		}

		void CopyFields(object from, object to, Type type)
		{
			for (Type t = type; t != null && !Serialization.IsEngineBase(t); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					// a script's field that Unity does not serialize keeps what the copy's constructor gave it
					if (!engine && !Serialization.IsSerializedField(f, true)) continue;
					f.SetValue(to, Copy(f.GetValue(from), engine));
				}
			}
		}

		object Copy(object value, bool engine)
		{
			if (value == null) return null;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate || value is Type || value is MemberInfo) return value;
			Object uo = value as Object;
			if ((object)uo != null)
			{
				object mapped;
				return m_Map.TryGetValue(uo, out mapped) ? mapped : value;
			}
			if (t.IsValueType)
			{
				if (!NeedsDeepCopy(t)) return value;
				object boxed = value;
				foreach (FieldInfo f in StructFields(t))
					f.SetValue(boxed, Copy(f.GetValue(boxed), engine));
				return boxed;
			}
			object done;
			if (m_Map.TryGetValue(value, out done)) return done;
			if (t.IsArray)
			{
				Array a = (Array)value;
				if (a.Rank != 1) return value;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				m_Map[value] = copy;
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), engine), i);
				return copy;
			}
			if (Serialization.IsList(t))
			{
				IList list = (IList)Activator.CreateInstance(t);
				m_Map[value] = list;
				foreach (object item in (IList)value) list.Add(Copy(item, engine));
				return list;
			}
			if (engine && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(t);
				m_Map[value] = dict;
				foreach (DictionaryEntry e in (IDictionary)value) dict[Copy(e.Key, true)] = Copy(e.Value, true);
				return dict;
			}
			if (Serialization.IsSerializablePlainClass(t) || (engine && t.Assembly == typeof(Object).Assembly && t.IsClass))
			{
				object copy = NewInstance(t);
				m_Map[value] = copy;
				CopyPlainFields(value, copy, t, engine || t.Assembly == typeof(Object).Assembly);
				return copy;
			}
			return value;
		}

		void CopyPlainFields(object from, object to, Type type, bool engine)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (engine || Serialization.IsSerializedField(f, true))
						f.SetValue(to, Copy(f.GetValue(from), engine));
		}

		static object NewInstance(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return System.Runtime.Serialization.FormatterServices.GetUninitializedObject(t);
		}

		static readonly Dictionary<Type, bool> s_NeedsDeep = new Dictionary<Type, bool>();

		// A struct holding references (directly or in nested structs).
		static bool NeedsDeepCopy(Type t)
		{
			bool needs;
			if (s_NeedsDeep.TryGetValue(t, out needs)) return needs;
			s_NeedsDeep[t] = false;
			foreach (FieldInfo f in StructFields(t))
			{
				Type ft = f.FieldType;
				if (ft.IsPrimitive || ft.IsEnum || ft == t) continue;
				if (!ft.IsValueType || NeedsDeepCopy(ft)) { needs = true; break; }
			}
			s_NeedsDeep[t] = needs;
			return needs;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_StructFields = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] StructFields(Type t)
		{
			FieldInfo[] fields;
			if (!s_StructFields.TryGetValue(t, out fields))
			{
				fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				s_StructFields[t] = fields;
			}
			return fields;
		}
	}
}

// Stand-in for the Unity engine: what Unity's serializer leaves in a script's fields (no null string, list, array or serializable object).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The engine's own base classes hold no serialized script fields.
		internal static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
		}

		// A plain class Unity serializes by value: [Serializable], not an engine object, not a system type.
		internal static bool IsSerializablePlainClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
				&& (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal))
				&& !t.IsArray && !t.IsGenericType;
		}

		internal static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		internal static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		// With ofSerializableType, also only a field of a type Unity serializes (no dictionary, delegate, interface ...).
		internal static bool IsSerializedField(FieldInfo f, bool ofSerializableType)
		{
			return IsSerializedField(f) && (!ofSerializableType || IsSerializableType(f.FieldType));
		}

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Jagged arrays and lists of lists pass here; Unity serializes no nested containers.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (IsList(t)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly) return !typeof(Delegate).IsAssignableFrom(t);
			if (t.IsValueType) return t.IsSerializable && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
			return IsSerializablePlainClass(t);
		}

		internal static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					yield return f;
		}

		internal static void FillDefaults(object target)
		{
			FillDefaults(target, 0, new HashSet<object>(ReferenceComparer.Instance));
		}

		static void FillDefaults(object target, int depth, HashSet<object> seen)
		{
			// Fills at most eight levels; Unity's serializer stops at ten.
			if (depth > 7 || !seen.Add(target)) return;
			foreach (FieldInfo f in AllFields(target.GetType()))
			{
				if (!IsSerializedField(f)) continue;
				Type ft = f.FieldType;
				object value = f.GetValue(target);
				if (value == null)
				{
					// No element type is checked, so a null list or array of an element type Unity
					// cannot serialize is still filled; Unity leaves it null.
					if (ft == typeof(string)) value = "";
					else if (ft.IsArray && ft.GetArrayRank() == 1) value = Array.CreateInstance(ft.GetElementType(), 0);
					else if (IsList(ft)) value = Activator.CreateInstance(ft);
					else if (IsSerializablePlainClass(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
						value = Activator.CreateInstance(ft, true);
					else continue;
					f.SetValue(target, value);
				}
				if (IsSerializablePlainClass(value.GetType())) FillDefaults(value, depth + 1, seen);
			}
		}
	}

	internal sealed class ReferenceComparer : IEqualityComparer<object>
	{
		internal static readonly ReferenceComparer Instance = new ReferenceComparer();

		public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }

		public int GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
	}
}

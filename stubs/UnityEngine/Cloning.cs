// Stand-in for the Unity engine (UnityEngine): Object.Instantiate - clones a hierarchy with fresh component instances
// and copies their serialized fields the way Unity's serializer would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly Assembly engine = typeof(Object).Assembly;

		public static Object Instantiate(Object original)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			if (source == null && original is Component component)
			{
				source = component.gameObject;
			}
			if (source == null)
			{
				Object copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<(Component from, Component to)> pairs = new List<(Component, Component)>();
			GameObject root = CloneTree(source, map, pairs);
			foreach ((Component from, Component to) in pairs)
			{
				CopyComponent(from, to, map);
			}
			root.name = source.name + "(Clone)";
			root.transform.localPositionValue = source.transform.position;
			root.transform.localRotationValue = source.transform.rotation;
			Engine.Refresh(root);
			return original is Component ? map[original] : root;
		}

		private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPositionValue = source.transform.localPositionValue;
			go.transform.localRotationValue = source.transform.localRotationValue;
			foreach (Component c in source.components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.go, map, pairs);
				childCopy.transform.parentValue = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			return go;
		}

		// Engine components copy all their state; scripts copy public and [SerializeField] fields of serializable types.
		private static void CopyComponent(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				bool own = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!own && !Serialized(f)))
					{
						continue;
					}
					f.SetValue(to, Copy(f.GetValue(from), map, 0));
				}
			}
		}

		private static bool Serialized(FieldInfo f)
		{
			return !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType);
		}

		private static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			}
			// A list of lists, a list of arrays or an array of lists passes these checks and is
			// copied, though Unity's serializer leaves such nested collections out.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return Serializable(t.GetGenericArguments()[0]);
			}
			if (t.Assembly == engine)
			{
				return t.IsValueType;
			}
			return UserSerializable(t);
		}

		private static bool UserSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType
				&& !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
				&& (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
		}

		// References into the cloned hierarchy point at the clones; arrays, lists and serializable values are copied.
		private static object Copy(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
			{
				return null;
			}
			if (value is Object obj)
			{
				return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string)
			{
				return value;
			}
			if (value is Array array)
			{
				if (array.Rank != 1)
				{
					return array.Clone();
				}
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(Copy(array.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
				{
					copy.Add(Copy(item, map, depth));
				}
				return copy;
			}
			if (value is IDictionary dictionary && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry entry in dictionary)
				{
					copy[entry.Key] = Copy(entry.Value, map, depth);
				}
				return copy;
			}
			if (t.Assembly != engine && UserSerializable(t) && depth < 7)
			{
				object copy = t.IsValueType ? value : t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				{
					foreach (FieldInfo f in bt.GetFields(Fields))
					{
						if (Serialized(f))
						{
							f.SetValue(copy, Copy(f.GetValue(value), map, depth + 1));
						}
					}
				}
				return copy;
			}
			return value;
		}
	}
}

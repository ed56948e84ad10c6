// Part of the UnityEngine stand-in: Instantiate's deep copy of a GameObject hierarchy. References
// to objects inside the copied hierarchy are pointed at their copies, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Builds the copy in two passes. CopyTree makes each object and a shallow copy of each live
	/// component, recording every source-to-copy pair. Remap then walks the fields of each copied
	/// component and swaps any reference found in that map. While an outer clone is still building,
	/// s_bBuilding holds back Awake on the copy.
	/// </summary>
	internal static class Cloner
	{
		internal static bool s_bBuilding;

		internal static GameObject CloneGameObject(GameObject source, Vector3? vPos, Quaternion? qRot)
		{
			Dictionary<Object, Object> dMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool bWasBuilding = s_bBuilding;
			s_bBuilding = true;
			GameObject clone;
			try
			{
				clone = CopyTree(source, null, dMap);
				foreach (KeyValuePair<Object, Object> pair in dMap)
				{
					if (pair.Value is Component && !(pair.Value is Transform))
					{
						Remap(pair.Value, pair.Value.GetType(), dMap);
					}
				}
			}
			finally
			{
				s_bBuilding = bWasBuilding;
			}
			clone.name = source.name + "(Clone)";
			clone.transform.position = vPos ?? source.transform.position;
			clone.transform.rotation = qRot ?? source.transform.rotation;
			clone.transform.localScale = source.transform.localScale;
			if (!s_bBuilding)
			{
				Engine.AwakeTree(clone);
			}
			return clone;
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> dMap)
		{
			GameObject go = new GameObject(source.name);
			dMap[source] = go;
			dMap[source.transform] = go.transform;
			go.layer = source.layer;
			go.tag = source.tag;
			if (!source.activeSelf)
			{
				go.SetActive(false);
			}
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.Components)
			{
				if (c is Transform || c.m_bDestroyed)
				{
					continue;
				}
				// MemberwiseClone copies every field, private and non-serialized ones included,
				// and runs no field initializers. Unity's Instantiate copies only serialized
				// fields, and the others keep their initial values.
				Component copy = (Component)ShallowCopy(c);
				copy.m_bDestroyed = false;
				copy.TakeNewID();
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null)
				{
					mb.m_bAwoken = false;
					mb.m_bStarted = false;
				}
				dMap[c] = copy;
				go.Attach(copy);
			}
			foreach (Transform child in source.transform.Children.ToArray())
			{
				if (!child.m_bDestroyed)
				{
					CopyTree(child.gameObject, go.transform, dMap);
				}
			}
			return go;
		}

		private static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		private static object ShallowCopy(object o)
		{
			return s_memberwiseClone.Invoke(o, null);
		}

		private static void Remap(object target, Type type, Dictionary<Object, Object> dMap)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				if (t.Assembly == typeof(Cloner).Assembly && (t == typeof(MonoBehaviour) || t == typeof(Behaviour)))
				{
					continue;
				}
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsInitOnly && field.DeclaringType.Assembly == typeof(Cloner).Assembly)
					{
						continue;
					}
					object value = field.GetValue(target);
					object mapped = MapValue(value, dMap, 0);
					if (!ReferenceEquals(mapped, value))
					{
						field.SetValue(target, mapped);
					}
				}
			}
		}

		private static object MapValue(object value, Dictionary<Object, Object> dMap, int iDepth)
		{
			if (value == null || iDepth > 8)
			{
				return value;
			}
			if (value is Object)
			{
				Object mapped;
				return dMap.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				Array ar = (Array)value;
				Type elem = type.GetElementType();
				if (!NeedsCopy(elem))
				{
					return value;
				}
				Array copy = Array.CreateInstance(elem, ar.Length);
				for (int i = 0; i < ar.Length; i++)
				{
					copy.SetValue(MapValue(ar.GetValue(i), dMap, iDepth + 1), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type elem = type.GetGenericArguments()[0];
				if (!NeedsCopy(elem))
				{
					return value;
				}
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(MapValue(item, dMap, iDepth + 1));
				}
				return copy;
			}
			if (type.IsClass && type.IsSerializable && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type))
			{
				object copy = ShallowCopy(value);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					field.SetValue(copy, MapValue(field.GetValue(copy), dMap, iDepth + 1));
				}
				return copy;
			}
			return value;
		}

		private static bool NeedsCopy(Type elem)
		{
			return typeof(Object).IsAssignableFrom(elem) || (elem.IsClass && elem.IsSerializable && elem.Assembly != typeof(object).Assembly) || elem == typeof(object);
		}
	}
}

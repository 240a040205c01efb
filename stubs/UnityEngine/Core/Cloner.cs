// Stand-in for the copying part of the Unity engine's Object.Instantiate: copies a GameObject tree
// (names, active flags, layers, local transforms, placeholder marks) and each component's serialized
// fields: for game scripts, public and [SerializeField] fields of serializable types; for the engine's
// own components (this assembly), all their fields. References to objects inside the copied tree
// point at the copies; references outside it are kept. The copy gets Awake/OnEnable when it is active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Transform parent, bool hasParent, Vector3? position, Quaternion? rotation)
		{
			if (ReferenceEquals(original, null) || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");

			GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CopyTree(sourceGo, map);
			clone.name = sourceGo.name + "(Clone)";

			Transform src = sourceGo.transform;
			Transform dst = clone.transform;
			if (hasParent && parent != null)
			{
				dst.SetParent(parent, false);
			}
			else if (src.m_Parent != null)
			{
				dst.position = src.position;
				dst.rotation = src.rotation;
			}
			if (position.HasValue)
				dst.position = position.Value;
			if (rotation.HasValue)
				dst.rotation = rotation.Value;

			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);

			// The copy joins the scene now: it gets its messages like any new object.
			Engine.AddToScene(clone);

			if (original is Component comp)
				return map[comp];
			return clone;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			// Built as an asset (no messages) and joined to the scene when complete.
			GameObject go = new GameObject(source.name, true);
			go.m_ActiveSelf = source.m_ActiveSelf;
			go.m_IsPlaceholder = source.m_IsPlaceholder;
			go.layer = source.layer;
			go.hideFlags = source.hideFlags;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;

			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				Component copy = Engine.CreateComponentObject(go, c.GetType());
				go.m_Components.Add(copy);
				if (c is Behaviour b)
					((Behaviour)copy).SetEnabledSilently(b.enabled);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_Children)
			{
				if (child.m_Destroyed)
					continue;
				GameObject childCopy = CopyTree(child.m_GameObject, map);
				childCopy.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(childCopy.transform);
			}
			return go;
		}

		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			bool engineComponent = source.GetType().Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in SerializedFields(source.GetType(), engineComponent))
			{
				object value = f.GetValue(source);
				if (TryCopy(value, f.FieldType, map, engineComponent, 0, out object copy))
					f.SetValue(target, copy);
			}
		}

		/// <summary>Fields copied by Instantiate, from the type down to (not including) the engine's base classes.</summary>
		static FieldInfo[] SerializedFields(Type type, bool allFields)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out FieldInfo[] cached))
					return cached;
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (allFields || IsSerialized(f))
							list.Add(f);
					}
				}
				FieldInfo[] arr = list.ToArray();
				s_Fields[type] = arr;
				return arr;
			}
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
				return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
				return false;
			return true;
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsValueType)
				return t.Assembly == typeof(Object).Assembly || t.IsSerializable;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializableType(t.GetGenericArguments()[0]);
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType;
		}

		/// <summary>A copy of a field value for the clone; false when the field is not to be set.</summary>
		static bool TryCopy(object value, Type declared, Dictionary<Object, Object> map, bool engineComponent, int depth, out object copy)
		{
			copy = null;
			if (value == null)
			{
				copy = null;
				return declared.IsClass || declared.IsInterface;
			}
			Type t = value.GetType();
			if (value is Object obj)
			{
				copy = map.TryGetValue(obj, out Object mapped) ? mapped : obj;
				return true;
			}
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
			{
				copy = value;
				return true;
			}
			if (!IsSerializableType(t))
			{
				if (engineComponent && !t.IsClass)
				{
					copy = value;
					return true;
				}
				return false;
			}
			if (depth >= MaxDepth)
				return false;
			if (t.IsArray)
			{
				Array src = (Array)value;
				Type elem = t.GetElementType();
				Array arr = Array.CreateInstance(elem, src.Length);
				for (int i = 0; i < src.Length; i++)
					if (TryCopy(src.GetValue(i), elem, map, engineComponent, depth + 1, out object e))
						arr.SetValue(e, i);
				copy = arr;
				return true;
			}
			if (value is IList list && t.IsGenericType)
			{
				Type elem = t.GetGenericArguments()[0];
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object item in list)
					dst.Add(TryCopy(item, elem, map, engineComponent, depth + 1, out object e) ? e : null);
				copy = dst;
				return true;
			}
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
			{
				copy = value;
				return true;
			}
			// A [Serializable] class or struct of the game: a new instance with its serialized fields copied.
			object inst;
			try { inst = Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { inst = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!IsSerialized(f))
					continue;
				if (TryCopy(f.GetValue(value), f.FieldType, map, engineComponent, depth + 1, out object fv))
					f.SetValue(inst, fv);
			}
			copy = inst;
			return true;
		}
	}
}

// Stand-in for the Unity engine (UnityEngine.dll): Object (null semantics, Destroy, Instantiate, Find), ScriptableObject, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && c.m_gameObject != null ? c.m_gameObject.m_name : m_name; }
			set { Component c = this as Component; if (c != null && c.m_gameObject != null) c.m_gameObject.m_name = value; else m_name = value; }
		}

		internal static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object other) { return other == null ? IsNull(this) : ReferenceEquals(this, other); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		/// <summary>Destroyed at the end of the current frame (at once outside a frame), or t seconds of game time later.</summary>
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				EngineLoop.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (!IsNull(go))
				go.transform.root.gameObject.m_keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in EngineLoop.s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				if (go is T)
					return (T)(Object)go;
				foreach (Component c in go.m_components)
					if (c is T && !c.m_destroyed)
						return (T)(Object)c;
			}
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, Vector3.zero, Quaternion.identity); }

		// Clones the GameObject hierarchy (of a component: its GameObject's); references inside the
		// clone to objects of the original hierarchy point at their clones.
		static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.m_name = original.m_name + "(Clone)";
				ScriptableObject so = copy as ScriptableObject;
				if (so != null)
					so.SendCreated();
				return copy;
			}
			GameObject clone = CloneStructure(src, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Transform st = pair.Key as Transform;
				if (st != null)
					((Transform)pair.Value).CopyLocal(st);
				else if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			}
			clone.m_name = src.m_name + "(Clone)";
			if (parent != null)
				clone.m_transform.Attach(parent);
			if (place)
			{
				clone.m_transform.position = position;
				clone.m_transform.rotation = rotation;
			}
			if (clone.activeInHierarchy)
				clone.m_transform.PropagateActive(true);
			return map[original];
		}

		static GameObject CloneStructure(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(src.m_name);
			clone.m_activeSelf = src.m_activeSelf;
			clone.tag = src.tag;
			map[src] = clone;
			foreach (Component c in src.m_components)
			{
				if (c is Transform)
				{
					if (c is RectTransform)
						clone.AddComponent<RectTransform>();
					map[c] = clone.m_transform;
				}
				else
					map[c] = clone.AttachNew(c.GetType());
			}
			foreach (Transform child in src.m_transform.m_children)
				CloneStructure(child.gameObject, map).m_transform.Attach(clone.m_transform);
			return clone;
		}

		static bool IsEngineBase(Type t)
		{
			return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) ||
				t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool keep;
					object v = CloneValue(f.GetValue(src), map, out keep);
					// Every instance field is copied here, private ones too, with or without
					// SerializeField; only readonly and NonSerialized fields are skipped. Unity's
					// Instantiate copies only serialized fields, meaning public ones or those
					// marked SerializeField, so in Unity other private fields keep the value the
					// clone was constructed with.
					if (!keep && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
						f.SetValue(dst, v);
				}
			}
		}

		// keep = leave the clone's own (constructed) value: delegates and non-serializable objects.
		static object CloneValue(object v, Dictionary<Object, Object> map, out bool keep)
		{
			keep = false;
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			Object o = v as Object;
			if ((object)o != null)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Type t = v.GetType();
			if (v is Delegate)
			{
				keep = true;
				return null;
			}
			bool k;
			Array a = v as Array;
			if (a != null && a.Rank > 1)
			{
				// Unity serializes one-dimensional arrays only: the clone keeps its own.
				keep = true;
				return null;
			}
			if (a != null)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					r.SetValue(CloneValue(a.GetValue(i), map, out k) ?? (k ? a.GetValue(i) : null), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
					r.Add(CloneValue(e, map, out k) ?? (k ? e : null));
				return r;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ?
					Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, r, map);
				return r;
			}
			keep = true;
			return null;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.SendCreated();
			return so;
		}

		internal void SendCreated()
		{
			Messages.Send(this, Messages.Awake);
			Messages.Send(this, Messages.OnEnable);
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public readonly string menuItem;
		public ContextMenu(string itemName) { menuItem = itemName; }
	}
}

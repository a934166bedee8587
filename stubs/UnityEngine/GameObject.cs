// Stand-in for the Unity engine (UnityEngine.dll): GameObject, Component, Behaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_keep;

		public GameObject(string name)
		{
			m_name = name;
			tag = "Untagged";
			m_transform = new Transform();
			Attach(m_transform);
			EngineLoop.s_objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public string tag { get; set; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy { get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy)
				m_transform.PropagateActive(!was);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (c is T && !c.m_destroyed)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
					return c;
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(m_transform, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
				return;
			foreach (Component c in t.gameObject.m_components)
				if (c is T && !c.m_destroyed)
					list.Add((T)(object)c);
			foreach (Transform child in t.m_children)
				Collect(child, includeInactive, list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds the component (and those its [RequireComponent] names); on an active object Awake and OnEnable run at once.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null)
					AddComponent(rc.m_Type0);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(m_transform is RectTransform))
					m_transform = m_transform.ReplaceBy(new RectTransform());
				return m_transform;
			}
			Component c = AttachNew(type);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy)
				mb.BecameActive();
			return c;
		}

		internal Component AttachNew(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour)
				EngineLoop.s_behaviours.Add((MonoBehaviour)c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		// Components get OnDisable/OnDestroy, then the children go; finally the object leaves its parent.
		internal void DestroyNow()
		{
			if (m_destroyed)
				return;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour)
					((MonoBehaviour)c).SendDestroy();
			foreach (Component c in m_components.ToArray())
				if (!(c is Transform))
					c.DestroyNow();
			foreach (Transform child in m_transform.m_children.ToArray())
				child.gameObject.DestroyNow();
			m_destroyed = true;
			m_transform.m_destroyed = true;
			m_transform.Detach();
			EngineLoop.s_objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.m_transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		internal virtual void DestroyNow()
		{
			m_destroyed = true;
			m_gameObject.m_components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
	}

	public enum Space
	{
		Self
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = new Vector3(1f, 1f, 1f);

		internal Transform()
		{
		}

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector3 position
		{
			// Parent rotation and scale are ignored here: the world position is the parent's
			// position plus the local offset, while Unity transforms the local position through
			// the parent's rotation and scale, and the setter below does the same in reverse.
			get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
			set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }
		public Vector3 up { get { return rotation * new Vector3(0f, 1f, 0f); } }

		public Transform parent { get { return m_parent; } set { SetParent(value); } }
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			for (Transform p = parent; p != null; p = p.m_parent)
				if (p == this)
					throw new InvalidOperationException("A transform cannot become a child of itself or of its own children.");
			bool wasActive = m_gameObject.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Detach();
			if (!IsNull(parent))
				Attach(parent);
			if (worldPositionStays)
			{
				// Only position and rotation are restored here; Unity, with worldPositionStays,
				// also changes localScale to keep the world scale.
				position = pos;
				rotation = rot;
			}
			if (wasActive != m_gameObject.activeInHierarchy)
				PropagateActive(!wasActive);
		}


		public void SetSiblingIndex(int index)
		{
			// Does nothing for a root object in this stub, while Unity reorders it among the
			// scene's root objects.
			if (m_parent == null)
				return;
			m_parent.m_children.Remove(this);
			m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self)
				m_localRotation = m_localRotation * Quaternion.Euler(eulers);
			else
				rotation = Quaternion.Euler(eulers) * rotation;
		}

		internal void Attach(Transform parent)
		{
			m_parent = parent;
			parent.m_children.Add(this);
		}

		internal void Detach()
		{
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = null;
		}

		internal virtual void CopyLocal(Transform src)
		{
			m_localPosition = src.m_localPosition;
			m_localRotation = src.m_localRotation;
			m_localScale = src.m_localScale;
		}

		// Takes this transform's place (parent, children, values) in the hierarchy.
		internal Transform ReplaceBy(Transform t)
		{
			t.CopyLocal(this);
			t.m_gameObject = m_gameObject;
			m_gameObject.m_components[m_gameObject.m_components.IndexOf(this)] = t;
			if (m_parent != null)
				m_parent.m_children[m_parent.m_children.IndexOf(this)] = t;
			t.m_parent = m_parent;
			t.m_children = m_children;
			foreach (Transform child in m_children)
				child.m_parent = t;
			m_children = new List<Transform>();
			m_parent = null;
			m_destroyed = true;
			return t;
		}

		// Called when this object's activeInHierarchy changed: the MonoBehaviours of this object and of
		// the children that follow it get Awake/OnEnable or OnDisable.
		internal void PropagateActive(bool active)
		{
			foreach (Component c in m_gameObject.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed || m_gameObject.activeInHierarchy != active)
					continue;
				if (active)
					mb.BecameActive();
				else
					mb.BecameInactive();
			}
			foreach (Transform child in m_children.ToArray())
				if (child.m_gameObject.m_activeSelf)
					child.PropagateActive(active);
		}
	}

	public sealed class RectTransform : Transform
	{
		Vector2 m_sizeDelta;

		internal RectTransform()
		{
		}

		/// <summary>Anchors and pivot sit at the parent's centre: the anchored position is the local x, y.</summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
		public Rect rect { get { return new Rect(-0.5f * m_sizeDelta.x, -0.5f * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y); } }

		internal override void CopyLocal(Transform src)
		{
			base.CopyLocal(src);
			RectTransform r = src as RectTransform;
			if (r != null)
				m_sizeDelta = r.m_sizeDelta;
		}
	}
}

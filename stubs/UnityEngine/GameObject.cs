// Stands in for UnityEngine.GameObject: active state, hierarchy through its Transform, components, Find and tags.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_asset;          // a prefab from Resources: not in the scene, runs nothing
		internal bool m_anyComponent;   // a placeholder or prefab: GetComponent adds what is asked
		internal int m_placeIndex = -1; // its place in the serialized array it fills (scene values)
		internal int m_depth;           // how deep below a component added by code its placeholder was made
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_asset = asset;
			var t = new Transform();
			t.m_gameObject = this;
			m_components.Add(t);
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_asset || m_destroyed) return false;
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.m_activeSelf) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			Engine.ActivationChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			// Finding no match on a placeholder or prefab makes this stub add and return the asked
			// component, where Unity's GetComponent gives null.
			if (m_anyComponent && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
				return Engine.AddComponent(this, type);
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (c.GetType().Name == type && !c.m_destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() { return m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (GameObject go in transform.Walk())
				if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject go in transform.Walk().ToList())
				any |= Engine.SendMessage(go, methodName, value, value != null, SendMessageOptions.DontRequireReceiver);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// A name finds a root object's name; a path "a/b" walks down from a root.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (parts.Length == 1) { if (go.name == name) return go; continue; }
				if (go.transform.parent != null || go.name != parts[0]) continue;
				Transform t = go.transform.Find(string.Join("/", parts.Skip(1)));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is never defined gives an empty array in this stub, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}

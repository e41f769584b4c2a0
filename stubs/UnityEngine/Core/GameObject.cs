// Stand-in for UnityEngine.GameObject: components, activation (Awake/OnEnable/OnDisable as the
// player does), tags, Find*, and the placeholder rule: GetComponent<T> on a placeholder object
// (a missing prefab or scene object) or on a clone of one adds T when it is absent.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool dontDestroy;
		/// <summary>A prefab or other asset: not in the scene, gets no messages.</summary>
		internal bool isAsset;
		/// <summary>Stands for a missing prefab or scene object: GetComponent adds what it is asked for.</summary>
		internal bool placeholder;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			// Every object here gets a RectTransform as its transform, unlike Unity, which gives a
			// plain Transform to an object made with new GameObject.
			var rt = new RectTransform();
			rt.Attach(this);
			components.Add(rt);
			if (!asset) StandIn.Engine.Register(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool InScene => !isAsset && !destroyed && !transform.root.gameObject.isAsset;

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			bool was = activeInHierarchy;
			activeSelfValue = value;
			if (was != activeInHierarchy) StandIn.Engine.HierarchyActiveChanged(this, !was);
		}


		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			c.name = name;
			components.Add(c);
			StandIn.Serializer.FillDefaults(c, null, false);
			StandIn.Engine.ComponentAdded(c);
			return c;
		}

		internal Component AddPlaceholderComponent(Type type)
		{
			if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			c.name = name;
			components.Add(c);
			StandIn.Serializer.FillDefaults(c, this, true);
			StandIn.Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			// On a placeholder object, an absent component is added and returned, unlike Unity,
			// where GetComponent never adds one and gives null.
			return placeholder ? AddPlaceholderComponent(type) : null;
		}
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (GameObject go in Descendants(includeInactive))
				foreach (Component c in go.components) if (c is T t) return t;
			return placeholder ? GetComponent<T>() : default;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Descendants(includeInactive).SelectMany(go => go.components.OfType<T>()).ToArray();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.components) if (c is T r) return r;
			return default;
		}

		internal IEnumerable<GameObject> Descendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject go in child.gameObject.Descendants(includeInactive)) yield return go;
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) StandIn.Engine.CallMessage(mb, methodName, value);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in StandIn.Engine.SceneObjects())
				if (go.activeInHierarchy && (go.name == name || StandIn.Engine.PathOf(go).EndsWith("/" + name.TrimStart('/')))) return go;
			return null;
		}
		/// <summary>
		/// Any tag is accepted here, and a tag no object has gives null, unlike Unity, which throws
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			StandIn.Engine.SceneObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
	}

}

// Stand-in for UnityEngine's scene graph (Object, GameObject, Component, Transform): written from how
// the game's scripts call it. Lookups by name create blank placeholders, as there are no scene files;
// only a list filled at run time (a parent whose children are all instantiated copies) answers null
// for a name it lacks, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}

	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		internal bool destroyPending;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Uses the short type name, so a GameObject named Cube prints "Cube (GameObject)", where
		/// Unity prints the full name, "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Scene.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Scene.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Scene.Clone(original, null, null); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) Engine.DestroyLater(obj, t); else obj.destroyPending = true;
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Scene.All())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool inScene;
		internal bool wasActive;
		internal bool keepOnLoad;
		internal bool instantiated;
		readonly Transform trans;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool addToScene)
		{
			base.name = name;
			// Every object gets a RectTransform in this stub, where in Unity only UI objects have
			// one and others have a plain Transform.
			trans = new RectTransform();
			trans.Attach(this);
			components.Add(trans);
			if (addToScene) { inScene = true; Scene.roots.Add(this); wasActive = true; }
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get { return inScene && !destroyed && activeSelfFlag && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
		}
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			activeSelfFlag = value;
			Scene.RefreshActivation(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		public bool TryGetComponent<T>(out T component)
		{
			component = (T)(object)GetExisting(typeof(T));
			return component != null;
		}
		internal Component GetExisting(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed && !c.destroyPending) return c;
			return null;
		}
		/// Returns the component, or adds a blank engine component when the object has none (there is no scene
		/// data); the game's own scripts are only what the scene holds.
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component c = GetExisting(type);
			if (c != null) return c;
			if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
			if (type.Assembly != typeof(Component).Assembly) return null;
			return AddComponent(type);
		}
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in SafeTypes(asm))
					if (t.Name == className && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
			return null;
		}
		static IEnumerable<Type> SafeTypes(Assembly asm)
		{
			try { return asm.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
				if (GetExisting(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.Register(mb);
			if (activeInHierarchy && c is Behaviour b) Scene.Activate(b);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) Engine.Message(mb, methodName, value);
		}

		/// <summary>
		/// Matches only a whole name. Unity also takes a path such as "Canvas/Button"; here a path
		/// matches nothing, so a new placeholder object with that whole string as its name is made
		/// instead.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Scene.All())
				if (go.activeInHierarchy && go.name == name) return go;
			return new GameObject(name);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array in this stub, unlike Unity, which throws for a
			// tag not defined in the project.
			return Scene.All().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		GameObject owner;
		internal void Attach(GameObject go) { owner = go; }
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public bool CompareTag(string t) { return owner.tag == t; }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public bool TryGetComponent<T>(out T component) { return owner.TryGetComponent(out component); }
		public void SendMessage(string methodName, object value = null) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		internal bool awoken, enableDispatched;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (gameObject != null && gameObject.activeInHierarchy)
				{
					if (value) Scene.Activate(this); else Scene.Deactivate(this, false);
				}
			}
		}
		internal void SetEnabledRaw(bool value) { enabledFlag = value; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentT)) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			GameObject go = gameObject;
			if (parentT != null) parentT.children.Remove(this); else Scene.roots.Remove(go);
			parentT = p;
			bool scene = p == null || p.gameObject.inScene;
			if (p != null) p.children.Add(this); else Scene.roots.Add(go);
			Scene.SetInScene(go, scene);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Scene.RefreshActivation(go);
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		/// The direct child of that name; a blank placeholder child is made when there is none, except in a
		/// run-time list or for a copy's name, which no scene object has.
		public Transform FindChild(string childName)
		{
			foreach (Transform c in children) if (c.gameObject.name == childName && !c.gameObject.destroyed) return c;
			if (children.Count > 0 && children.All(c => c.gameObject.instantiated) || childName.EndsWith("(Clone)")) return null;
			GameObject go = new GameObject(childName, false);
			go.transform.parentT = this;
			children.Add(go.transform);
			go.inScene = gameObject.inScene;
			go.wasActive = go.activeInHierarchy;
			return go.transform;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}
}

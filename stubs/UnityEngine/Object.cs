// Stand-in for the Unity engine: Object, GameObject, Component, Transform, Behaviour and MonoBehaviour,
// with the engine's lifecycle (Awake, OnEnable, Start, OnDisable, OnDestroy), Invoke and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type[] types;
		public RequireComponent(Type t0) { types = new[] { t0 }; }
		public RequireComponent(Type t0, Type t1) { types = new[] { t0, t1 }; }
		public RequireComponent(Type t0, Type t1, Type t2) { types = new[] { t0, t1, t2 }; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		/// <summary>A destroyed object equals null; two objects are equal only when they are the same.</summary>
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, null)) return !b;
			if (ReferenceEquals(b, null)) return !a;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : (o == null && !this);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
			=> (T)Clone(original, parent, true, position, rotation);

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (obj) PlayerLoop.pendingDestroy.Add(obj); }

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var c in PlayerLoop.ActiveComponents<T>()) return c;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(PlayerLoop.ActiveComponents<T>()).ToArray();

		static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			foreach (var pair in map)
			{
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			copy.name = source.name + "(Clone)";
			copy.transform.Attach(parent);
			if (placed)
			{
				copy.transform.position = position;
				copy.transform.rotation = rotation;
			}
			PlayerLoop.Activate(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, source.activeSelf, null);
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				map[c] = go.AddRaw(c.GetType());
			}
			foreach (var child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.Attach(go.transform);
			}
			return go;
		}

		/// <summary>
		/// Scripts get their public fields copied, the stand-in's own components all their fields.
		/// References into the cloned hierarchy point at the clones.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				bool own = t.Assembly == engine;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Copies every public field of a script whatever its type, and never a private
					// [SerializeField] one. Unity copies serialized fields instead.
					if (!own && !f.IsPublic) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var c) ? c : o;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Other values, such as plain class instances, are shared with the original here.
			// Unity gives a clone its own copy of serializable ones.
			return value;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active;
		internal readonly int order;
		/// <summary>
		/// Any string is taken here, while Unity throws when the tag is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// No range check here, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;
		public Transform transform { get; }

		public GameObject(string name) : this(name, true, null) { PlayerLoop.Activate(this); }

		internal GameObject(string name, bool active, object unused)
		{
			this.name = name;
			this.active = active;
			order = PlayerLoop.objects.Count;
			transform = (Transform)AddRaw(typeof(Transform));
			PlayerLoop.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			PlayerLoop.HierarchyChanged(this, was);
		}

		internal Component AddRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (var needed in req.types)
				{
					if (!needed.IsAbstract && GetComponent(needed) == null) AddComponent(needed);
				}
			}
			Component c = AddRaw(type);
			if (activeInHierarchy) PlayerLoop.Wake(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (var c in components) if (c is T t && !c.destroyed) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			foreach (var c in WalkFrom<T>(this, includeInactive)) return c;
			return default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => new List<T>(WalkFrom<T>(this, includeInactive)).ToArray();

		static IEnumerable<T> WalkFrom<T>(GameObject go, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) yield break;
			foreach (var c in go.components) if (c is T t && !c.destroyed) yield return t;
			foreach (var child in go.transform.children.ToArray())
			{
				foreach (var t in WalkFrom<T>(child.gameObject, includeInactive)) yield return t;
			}
		}

		public bool CompareTag(string t) => tag == t;

		/// <summary>Calls the named method on every script of this object, as the engine's messages do.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray())
			{
				if (c is MonoBehaviour mb) PlayerLoop.Call(mb, methodName, value);
			}
		}

		/// <summary>
		/// An unused tag gives an empty array here, while Unity throws for a tag not defined in the
		/// project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string t)
		{
			var found = new List<GameObject>();
			foreach (var go in PlayerLoop.objects) if (go.tag == t && go.activeInHierarchy && !go.destroyed) found.Add(go);
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
		internal virtual void EngineAwake() { }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent => parentTransform;

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			bool was = gameObject.activeInHierarchy;
			Attach(newParent);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
			}
			PlayerLoop.HierarchyChanged(gameObject, was);
		}

		internal void Attach(Transform newParent)
		{
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		/// <summary>A child by name, or a path of names joined by '/'; inactive children too.</summary>
		public Transform Find(string path)
		{
			Transform current = this;
			foreach (var part in path.Split('/'))
			{
				Transform next = null;
				foreach (var c in current.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public void SetPositionAndRotation(Vector3 p, Quaternion r)
		{
			position = p;
			rotation = r;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
				{
					PlayerLoop.Call(mb, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<PlayerLoop.Timer> invokes = new List<PlayerLoop.Timer>();

		public void Invoke(string methodName, float time) => PlayerLoop.AddTimer(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.AddTimer(this, methodName, time, repeatRate);
		public void CancelInvoke(string methodName) => invokes.RemoveAll(t => t.method == methodName);
	}
}

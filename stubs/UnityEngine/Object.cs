// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): a plain in-memory scene that the frame loop in Host.cs drives. Draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;
		internal bool destroyPending;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			GameObject go = copy is GameObject g ? g : ((Component)copy).gameObject;
			// The clone is activated inside Instantiate(original), so its Awake and OnEnable run
			// while it still has the source's position and rotation, unlike Unity, which places
			// the clone before calling Awake.
			go.transform.position = position;
			go.transform.rotation = rotation;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = GameObject.CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c) GameObject.CopyFields(c, (Component)pair.Value, map);
			clone.Activate();
			return map[original];
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t)
		{
			if (IsNull(o)) return;
			if (t > 0f) { Host.Later(t, () => Destroy(o)); return; }
			o.destroyPending = true;
			Host.destroyQueue.Add(o);
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			return GameObject.scene.Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components.Cast<Object>().Prepend(go))
				.Where(o => type.IsInstanceOfType(o)).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> prefabs = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, isPrefab;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			isPrefab = prefab;
			(prefab ? prefabs : scene).Add(this);
			AddComponentInternal(typeof(Transform));
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Activate();
			else if (was && !activeInHierarchy) Deactivate();
		}

		internal IEnumerable<GameObject> Tree() { return transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this); }

		internal void Activate()
		{
			if (Host.loading || !activeInHierarchy) return;
			// A script that is already awakened returns from Wake at once, so when an object
			// becomes active again its OnEnable does not run in this stub, unlike Unity, which
			// calls OnEnable on every activation.
			foreach (var go in Tree().ToList())
				if (go.activeInHierarchy)
					foreach (var c in go.components.ToList()) c.Wake();
		}

		void Deactivate()
		{
			foreach (var go in Tree().ToList())
				foreach (var c in go.components.ToList())
					if (c is MonoBehaviour mb) { mb.coroutines.Clear(); if (mb.enabled && c.awakened) mb.Call("OnDisable"); }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = AddComponentInternal(type);
			// Only the requested component is woken here, so components added for its
			// RequireComponent attributes get no Awake or OnEnable, unlike Unity, which wakes them
			// too.
			if (!Host.loading && activeInHierarchy) c.Wake();
			return c;
		}
		Component AddComponentInternal(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			FillSerialized(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponentInternal(req.m_Type0);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			return Tree().Where(g => g.activeInHierarchy || g == this).SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (var c in components.OfType<MonoBehaviour>().ToList())
				received |= c.Call(methodName, value);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}


		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var root in scene.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return scene.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that no object carries, even one that was never defined, gives an empty array
			// in this stub, unlike Unity, which throws for a tag that is not defined in the
			// project.
			return scene.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
		}

		// As the engine's serializer does, a new script's serialized fields hold no null: an empty
		// string, array or list, or a new instance of a serializable class.
		internal static void FillSerialized(object target)
		{
			if (target.GetType().Assembly == typeof(Object).Assembly) return;
			foreach (var f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				object value = null;
				if (t == typeof(string)) value = "";
				else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
				else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t))
				{
					value = Activator.CreateInstance(t, true);
					FillSerialized(value);
				}
				if (value != null) f.SetValue(target, value);
			}
		}

		internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name);
			map[source] = clone;
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.active = source.active;
			clone.components.Clear();
			foreach (var c in source.components)
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			Transform t = clone.transform, st = source.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) t.SetParent(parent, false);
			foreach (var child in st.children) CloneTree(child.gameObject, t, map);
			return clone;
		}

		// Copies the fields the engine would serialize (all fields of the stand-ins' own types), pointing
		// references into the copied tree at their copies.
		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform) return;
			for (Type type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
			{
				bool engineType = type.Assembly == typeof(Object).Assembly;
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (f.IsNotSerialized || f.IsInitOnly && !engineType) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, engineType));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool shallow)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value == null || value is string || value.GetType().IsValueType || value is Delegate) return value;
			if (value is Array array)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, shallow), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(CopyValue(item, map, shallow));
				return copy;
			}
			if (shallow || !value.GetType().IsSerializable) return value;
			object plain = Activator.CreateInstance(value.GetType(), true);
			foreach (var f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue(plain, CopyValue(f.GetValue(value), map, false));
			return plain;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awakened;

		public override string name { get { return go.name; } set { go.name = value; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Animation animation { get { return go.animation; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public Camera camera { get { return go.camera; } }
		public AudioSource audio { get { return go.audio; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		internal virtual void Wake() { awakened = true; }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awakened && go.activeInHierarchy && this is MonoBehaviour mb) mb.Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Routine> coroutines = new List<Routine>();
		internal bool started;

		internal override void Wake()
		{
			if (awakened) return;
			awakened = true;
			Call("Awake");
			if (enabled && go.activeInHierarchy) Call("OnEnable");
		}

		internal bool Call(string methodName, object arg = null)
		{
			MethodInfo m = null;
			for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == methodName && x.GetParameters().Length <= 1)
					.OrderBy(x => arg == null ? x.GetParameters().Length : -x.GetParameters().Length).FirstOrDefault();
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			object result;
			try { result = m.Invoke(this, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator routine) StartCoroutine(routine);
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var r = new Routine { owner = this, body = routine };
			coroutines.Add(r);
			r.MoveNext();
			return r.handle;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void Invoke(string methodName, float time) { Host.Later(time, () => { if (this) Call(methodName); }); }
	}

	public sealed class Coroutine { internal bool done; }

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: resumed by the frame loop after Update.
	internal class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal Coroutine handle = new Coroutine();
		float wakeTime;
		int frame;
		Coroutine waitFor;

		internal bool Ready { get { return Time.frameCount > frame && Time.time >= wakeTime && (waitFor == null || waitFor.done); } }

		internal void MoveNext()
		{
			if (!body.MoveNext()) { handle.done = true; owner.coroutines.Remove(this); return; }
			frame = Time.frameCount;
			// A yielded nested IEnumerator, like any other value that is not a Coroutine or
			// WaitForSeconds, only waits one frame here, unlike Unity, which runs a yielded
			// IEnumerator as a nested coroutine and waits for it to finish.
			waitFor = body.Current as Coroutine;
			wakeTime = body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only the one-type constructor exists in this stub, unlike Unity, whose attribute also
		/// takes two or three required types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}

// Plain stand-in for Unity's engine: objects, components and the scene tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;
		public virtual string name { get { return _name; } set { _name = value; } }

		internal virtual bool gone { get { return destroyed; } }
		static bool Gone(Object o) { return o is null || o.gone; }
		public static bool operator ==(Object a, Object b) { return Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Gone(o); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The cast makes a component argument throw here; Unity also accepts a component,
			// clones its whole object and returns the copied component.
			GameObject clone = Clone((GameObject)original, null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (GameObject go in clone.Tree()) Engine.Enable(go);
			return clone;
		}

		static GameObject Clone(GameObject src, Transform parent)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
			go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.eulerAngles = src.transform.eulerAngles;
			foreach (Component c in src.components.Skip(1))
			{
				// The copy is shallow: fields that point at objects inside the source tree still
				// point there, whereas Unity's Instantiate remaps them to the matching clones.
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				copy.Cloned();
				go.components.Add(copy);
			}
			foreach (Transform child in src.transform.children) Clone(child.gameObject, go.transform);
			return go;
		}

		public static void Destroy(Object obj)
		{
			// A component passed here is ignored, since only GameObjects are queued; Unity's
			// Destroy removes just that component.
			GameObject go = obj as GameObject;
			if (!go || go.doomed) return;
			foreach (GameObject g in go.Tree()) g.doomed = true;
			Engine.doomed.Add(go);
		}

		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept, doomed, prefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return active && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) foreach (GameObject go in Tree()) Engine.Enable(go);
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject go in child.gameObject.Tree()) yield return go;
		}

		internal bool Live { get { return !destroyed && !doomed && !prefab && activeInHierarchy; } }

		public T GetComponent<T>() where T : Component { return (T)components.FirstOrDefault(c => c is T); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObject = this;
			if (c is MonoBehaviour) Serialized(c);
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !Engine.loading && !prefab && activeInHierarchy) Engine.Wake(b);
			return c;
		}

		// Unity serializes public strings, arrays and Lists of a script as empty, never null.
		static void Serialized(object c)
		{
			foreach (var f in c.GetType().GetFields())
			{
				if (f.IsStatic || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				received |= Engine.Call(b, methodName, value);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool gone { get { return gameObject.destroyed; } }
		internal virtual void Cloned() { }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return gameObject.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal override void Cloned() { awoken = started = false; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			if (c.Advance()) Engine.routines.Add(c);
			return c;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double wake;
		internal int frame;

		internal bool Advance()
		{
			if (!routine.MoveNext()) return false;
			WaitForSeconds w = routine.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds waits one frame here, a yielded
			// Coroutine included; Unity waits for that coroutine to finish.
			wake = Engine.now + (w != null ? w.seconds : 0);
			frame = Engine.frame;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 eulerAngles;

		public Vector3 position
		{
			// Only parent positions are added; Unity's position also applies the parents' rotation
			// and scale.
			get { return parentT is null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT is null ? value : value - parentT.position; }
		}

		public Quaternion rotation { get { return new Quaternion { euler = eulerAngles }; } set { eulerAngles = value.euler; } }

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 world = position;
				if (!(parentT is null)) parentT.children.Remove(this);
				parentT = value;
				if (!(value is null)) value.children.Add(this);
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
	}
}

// Stand-in for the Unity engine, the host program (not rebuilt): objects, components and the scene
// they live in. Only the members that the game's scripts call, with Unity's meaning where they rely
// on it, plus the few a host needs (Engine.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; } = "";

		// True only when not null and not destroyed, as in Unity.
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// Clones a GameObject with its children and components into the scene; Awake runs at once.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = ((GameObject)original).Clone();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake(copy);
			return copy;
		}

		// Destroyed at the end of this frame, or once the delay has passed.
		public static void Destroy(Object obj, float delay = 0f)
		{
			Engine.Schedule(delay, () => (obj as GameObject)?.Remove());
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.Active().SelectMany(go => go is T ? new Object[] { go } : go.components.ToArray()).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		bool self = true;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy
		{
			get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// OnDisable runs for what this hides, Awake and OnEnable for what it shows.
		public void SetActive(bool value)
		{
			if (self == value)
				return;
			if (!value)
				Engine.Sleep(this);
			self = value;
			if (value)
				Engine.Wake(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return Hierarchy().SelectMany(go => go.components.OfType<T>()).ToArray();
		}

		internal IEnumerable<GameObject> Hierarchy()
		{
			return new[] { this }.Concat(transform.children.ToList().SelectMany(t => t.gameObject.Hierarchy()));
		}

		// Calls the method of that name on every MonoBehaviour of this object.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList())
				m.Call(methodName, value);
		}

		internal static IEnumerable<GameObject> Active()
		{
			return scene.Where(go => go.activeInHierarchy).ToList();
		}

		public static GameObject Find(string name)
		{
			return Active().FirstOrDefault(go => go.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Active().FirstOrDefault(go => go.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Active().Where(go => go.tag == tag).ToArray();
		}

		// Host: keeps this object and its children out of the scene, as a prefab, until Instantiate.
		public GameObject MakePrefab()
		{
			foreach (GameObject go in Hierarchy())
				scene.Remove(go);
			return this;
		}

		internal GameObject Clone()
		{
			GameObject copy = new GameObject(name) { tag = tag, self = self };
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform)))
				copy.components.Add(c.CopyTo(copy));
			foreach (Transform child in transform.children)
				child.gameObject.Clone().transform.parent = copy.transform;
			return copy;
		}

		internal void Remove()
		{
			Engine.Sleep(this);
			foreach (GameObject go in Hierarchy())
			{
				go.destroyed = true;
				scene.Remove(go);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component CopyTo(GameObject go)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public void Invoke(string methodName, float time)
		{
			Engine.Schedule(time, () => { if (gameObject) Call(methodName); });
		}

		internal void Call(string method, object arg = null)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		internal override Component CopyTo(GameObject go)
		{
			MonoBehaviour m = (MonoBehaviour)base.CopyTo(go);
			m.awoken = m.started = m.live = false;
			return m;
		}
	}

	public enum Space { World, Self }

	public class Transform : Component
	{
		Vector3 m_position;
		Transform m_parent;
		internal List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		// Children follow their parent's moves.
		public Vector3 position
		{
			get { return m_position; }
			set
			{
				Vector3 delta = value - m_position;
				m_position = value;
				foreach (Transform child in children)
					child.position += delta;
			}
		}

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				m_parent?.children.Remove(this);
				m_parent = value;
				value?.children.Add(this);
			}
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += (relativeTo == Space.World) ? translation : rotation * translation;
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}
	}
}

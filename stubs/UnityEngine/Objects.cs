// Stand-in for the Unity engine (UnityEngine): objects, components and the scene hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;
		internal bool destroyed;
		protected string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal virtual bool Alive { get { return !destroyed; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || !o.Alive; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (IsNull(a) && IsNull(b)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name; }

		public static void Destroy(Object o) { if (o) Host.destroyQueue.Add(o); }
		/// <summary>
		/// This marks the root of whatever hierarchy the object sits in, unlike Unity, which keeps
		/// only root objects and warns when given a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { Host.GameObjectOf(o).transform.root.gameObject.kept = true; }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.LiveComponents().OfType<T>().ToArray();
		}

		// Clones the whole hierarchy of the original and points the clones' fields that named the
		// original's objects at their clones, as Unity does.
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(Host.GameObjectOf(original), null, map);
			copy.name = original.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
			Host.Wake(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
			Transform t = go.transform, s = src.transform;
			map[src] = go;
			map[s] = t;
			if (parent != null) t.SetParent(parent);
			t.localPosition = parent != null ? s.localPosition : s.position;
			t.localScale = s.localScale;
			t.localRotation = s.localRotation;
			foreach (Component c in src.components.Where(c => !(c is Transform)))
			{
				// The shallow copy carries every field, private and unserialized ones too, and
				// shares lists and arrays with the original. Unity copies only serialized fields,
				// deep-copying their lists and arrays.
				var k = (Component)c.MemberwiseClone();
				k.gameObject = go;
				if (k is MonoBehaviour m) m.awoken = m.started = false;
				go.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in s.children) CloneTree(child.gameObject, t, map);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object clone)) f.SetValue(c, clone);
					else if (f.GetValue(c) is Object[] array && array.Any(e => e != null && map.ContainsKey(e)))
					{
						var copy = (Object[])array.Clone();
						for (int i = 0; i < copy.Length; i++) if (copy[i] != null && map.TryGetValue(copy[i], out Object e)) copy[i] = e;
						f.SetValue(c, copy);
					}
				}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; }
		public Transform transform { get; private set; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) Host.Wake(this);
			else if (was && !activeInHierarchy)
				foreach (MonoBehaviour m in Host.Tree(this).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.enabled).ToList())
					Host.Send(m, "OnDisable");
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour m && activeInHierarchy && !Host.building) Host.WakeOne(m);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public bool CompareTag(string t) { return tag == t; }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			int received = 0;
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) received += Host.Send(m, methodName, value);
			if (received == 0 && options == SendMessageOptions.RequireReceiver) Host.Print("error: SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal override bool Alive { get { return !destroyed && gameObject.Alive; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string t) { return gameObject.CompareTag(t); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
		// Unity 4's shortcuts
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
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
				if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy) Host.Send(m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Timer { owner = this, method = methodName, at = Time.time + time }); }
		/// <summary>
		/// The returned Coroutine is empty and holds no link to the routine, unlike Unity's, which
		/// another coroutine can yield on to wait for this one.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { var t = new Host.Timer { owner = this, routine = routine }; Host.Resume(t); return new Coroutine(); }
	}

	public class Coroutine { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; }

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Only the world position is kept across the change. Unity also keeps world scale, but
		/// here a scaled new parent changes the child's lossyScale.
		/// </summary>
		public void SetParent(Transform p)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			position = world;
		}

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		// Rotations do not carry over to children: the game's hierarchies are not rotated.
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		/// <summary>
		/// The translation is added in world space, unlike Unity, where this overload moves along
		/// the object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation) { position += translation; }

		// about the z axis, the only one a 2D game turns around
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			float a = angle * Math.Sign(axis.z) * Mathf.Deg2Rad, cos = (float)Math.Cos(a), sin = (float)Math.Sin(a);
			Vector3 d = position - point;
			position = point + new Vector3(d.x * cos - d.y * sin, d.x * sin + d.y * cos, d.z);
			Vector3 e = localRotation.eulerAngles;
			e.z += angle * Math.Sign(axis.z);
			localRotation = new Quaternion { eulerAngles = e };
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.36f, 0.58f, 0.99f);
		public float orthographicSize = 3.2f;
		/// <summary>
		/// The aspect is fixed at 16:9 in this stub, whereas Unity derives it from the screen or
		/// render target unless it is set.
		/// </summary>
		public float aspect = 16f / 9f;
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// No sound plays and volume is ignored; only a line is printed. PlayOneShot below also
		/// ignores volumeScale, which Unity applies.
		/// </summary>
		public void Play() { isPlaying = clip != null; if (isPlaying) Host.Print("sound: " + clip.name + (loop ? " (loop)" : "")); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c, float volumeScale) { Host.Print("sound: " + c.name); }
	}
}

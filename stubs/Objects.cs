// Plain stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour), written from the calls the game's scripts make. Not the real engine:
// the life cycle and the frame loop that drive these objects are in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b) {
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => o is Object b && this == b;
		public override int GetHashCode () => base.GetHashCode ();

		public static T Instantiate<T> (T original) where T : Object => (T) Host.Clone (original);
		public static void Destroy (Object obj, float t = 0) => Host.destroys.Add ((obj, Time.time + t));
		public static void DontDestroyOnLoad (Object obj) => Host.Root (obj).kept = true;
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, kept;
		internal readonly List<Component> components = new List<Component> ();
		public readonly Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Host.objects.Add (this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) => Host.ChangeActivity (this, () => active = value);

		public T AddComponent<T> () where T : Component => (T) AddComponent (typeof (T));

		internal Component AddComponent (Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (r.type) == null)
					AddComponent (r.type);
			Component c = Attach (type);
			if (activeInHierarchy && !Host.building)
				Host.Wake (c);
			return c;
		}

		internal Component Attach (Type type) {
			var c = (Component) Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		internal Component GetComponent (Type t) => components.FirstOrDefault (c => t.IsInstanceOfType (c));
		public T GetComponent<T> () => (T) (object) GetComponent (typeof (T));

		public T GetComponentInChildren<T> () {
			if (!activeInHierarchy)
				return default;
			T c = GetComponent<T> ();
			foreach (Transform child in transform.children)
				if (c == null)
					c = child.gameObject.GetComponentInChildren<T> ();
			return c;
		}

		/// <summary>
		/// Returns null when no live object has the tag and accepts any tag string, unlike Unity,
		/// which throws for a tag not defined in the project's tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) =>
			Host.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public new string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () => gameObject.GetComponentInChildren<T> ();
	}

	public class Behaviour : Component {
		internal bool isEnabled = true, awoken, onEnableCalled, started;
		public bool enabled {
			get => isEnabled;
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (gameObject.activeInHierarchy && awoken && !Host.building) {
					if (value) Host.Wake (this); else Host.Sleep (this);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public static void print (object message) => Debug.Log (message);
		public void Invoke (string methodName, float time) => InvokeRepeating (methodName, time, 0);
		public void InvokeRepeating (string methodName, float time, float repeatRate) =>
			Host.invokes.Add (new Host.Call { who = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		public void CancelInvoke () => Host.invokes.RemoveAll (c => c.who == this);
		public void CancelInvoke (string methodName) => Host.invokes.RemoveAll (c => c.who == this && c.method == methodName);
		/// <summary>
		/// Returns nothing here, unlike Unity, which returns a Coroutine handle; as in Unity, the
		/// routine runs up to its first yield at once.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ())
				Host.coroutines.Add ((this, routine));
		}
	}

	public class Transform : Component {
		internal Vector3 localPos, scale = Vector3.one;
		internal Quaternion localRot = Quaternion.identity;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent { get => parentT; set => SetParent (value, true); }

		public void SetParent (Transform p, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			Host.ChangeActivity (gameObject, () => {
				parentT?.children.Remove (this);
				parentT = p;
				p?.children.Add (this);
			});
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}

		public int childCount => children.Count;
		public Transform GetChild (int i) => children[i];

		/// <summary>
		/// Internal here, whereas Unity's Transform.lossyScale is public and read-only.
		/// </summary>
		internal Vector3 lossyScale => parentT == null ? scale : Vector3.Scale (parentT.lossyScale, scale);

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value.Valid (); }
		public Vector3 localScale { get => scale; set => scale = value; }
		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler (value); }

		public Vector3 position {
			get => parentT == null ? localPos : parentT.position + parentT.rotation * Vector3.Scale (parentT.lossyScale, localPos);
			set {
				if (parentT == null) { localPos = value; return; }
				Vector3 s = parentT.lossyScale, v = parentT.rotation.Inverse () * (value - parentT.position);
				localPos = new Vector3 (v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}

		public Quaternion rotation {
			get => parentT == null ? localRot : parentT.rotation * localRot;
			set => localRot = parentT == null ? value.Valid () : parentT.rotation.Inverse () * value.Valid ();
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler (value); }

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public void Translate (Vector3 v, Space space = Space.Self) => position += space == Space.Self ? rotation * v : v;

		public void Rotate (Vector3 eulers, Space space = Space.Self) {
			if (space == Space.Self)
				localRotation = localRot * Quaternion.Euler (eulers);
			else
				rotation = Quaternion.Euler (eulers) * rotation;
		}

		public void LookAt (Transform target) {
			Vector3 d = target.position - position;
			if (d != Vector3.zero)
				rotation = Quaternion.LookRotation (d);
		}
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;
		public RequireComponent (Type type) { this.type = type; }
	}

	public class TextAreaAttribute : Attribute { }
}

// Stand-in for the game engine (UnityEngine): the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in the engine, a destroyed object compares equal to null and converts to false.
		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			return an || bn ? an && bn : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this); }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		public static void Destroy (Object o, float t = 0) { Engine.Destroy (o, t); }
		public static void DestroyObject (Object o, float t = 0) { Engine.Destroy (o, t); }
		public static Object Instantiate (Object original) { return Engine.Clone (original, null, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone (original, position, rotation); }

		public static T FindObjectOfType<T> () { return FindObjectsOfType<T> ().FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () { return Engine.SceneObjects ().SelectMany (g => g.components).OfType<T> ().ToArray (); }
		public static Object FindObjectOfType (Type type) { return Engine.SceneObjects ().SelectMany (g => g.components).FirstOrDefault (c => type.IsInstanceOfType (c)); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal bool self = true, prefab, wasActive;
		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Engine.objects.Add (this);
			wasActive = true;
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy {
			get {
				Transform p = transform.parent;
				return self && !destroyed && (p == null ? !prefab : p.gameObject.activeInHierarchy);
			}
		}
		public void SetActive (bool value)
		{
			if (self == value)
				return;
			self = value;
			Engine.Refresh (this);
		}
		/// <summary>
		/// Any string is just compared here, whereas Unity reports an error when the tag is not
		/// defined in the project.
		/// </summary>
		public bool CompareTag (string t) { return tag == t; }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type)
		{
			Component c = Engine.NewComponent (this, type);
			if (activeInHierarchy)
				Engine.Wake (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public Component GetComponent (Type type) { return components.FirstOrDefault (c => type.IsInstanceOfType (c)); }
		public T[] GetComponents<T> () { return components.OfType<T> ().ToArray (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			return Engine.Tree (this).Where (g => includeInactive || g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().ToArray ();
		}
		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T> () != null)
					return t.gameObject.GetComponent<T> ();
			return default (T);
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			object[] args = value == null ? new object[0] : new[] { value };
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ())
				received |= Engine.Call (b, methodName, args) != Engine.Missing;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }

		// As in the engine, the Find calls see active objects of the scene only.
		public static GameObject Find (string name) { return Engine.SceneObjects ().FirstOrDefault (g => g.name == name); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }
		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag (tag); }
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.SceneObjects ().Where (g => g.tag == tag).ToArray (); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag (string t) { return gameObject.CompareTag (t); }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public Component GetComponent (Type type) { return gameObject.GetComponent (type); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentsInChildren<T> (includeInactive); }
		public T GetComponentInParent<T> () { return gameObject.GetComponentInParent<T> (); }
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage (methodName, value, options); }
		public void SendMessage (string methodName, SendMessageOptions options) { gameObject.SendMessage (methodName, options); }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awoken && gameObject.activeInHierarchy)
					Engine.Call (b, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName)
		{
			return Engine.StartCoroutine (this, Engine.Call (this, methodName) as IEnumerator, methodName);
		}
		public void StopCoroutine (IEnumerator routine) { Engine.coroutines.RemoveAll (c => c.owner == this && c.routine == routine); }
		public void StopCoroutine (string methodName) { Engine.coroutines.RemoveAll (c => c.owner == this && c.method == methodName); }
		public void StopCoroutine (Coroutine co) { Engine.coroutines.Remove (co); }

		public void Invoke (string methodName, float time) { InvokeRepeating (methodName, time, -1); }
		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add (new Engine.Timer { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		}

		public static void print (object message) { Debug.Log (message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		Quaternion localRot = Quaternion.identity;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler (value); } }
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		/// <summary>
		/// This is a plain product of the scales that ignores parent rotation, while Unity reads
		/// lossyScale from the full world matrix. The two differ under a rotated parent with
		/// non-uniform scale, and TransformPoint and InverseTransformPoint below inherit the
		/// difference.
		/// </summary>
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }
		/// <summary>
		/// up and right only have getters here, while Unity's Transform lets both be set.
		/// </summary>
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 v = Quaternion.Inverse (rotation) * (p - position), s = lossyScale;
			return new Vector3 (v.x / s.x, v.y / s.y, v.z / s.z);
		}
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }

		// Assigning the parent keeps the world pose, as in the engine.
		public Transform parent { get { return parentTransform; } set { SetParent (value); } }
		public void SetParent (Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = p;
			if (p != null)
				p.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3 (scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
			Engine.Refresh (gameObject);
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/'))
				if ((t = t.children.FirstOrDefault (c => c.name == part)) == null)
					return null;
			return t;
		}
		public Transform FindChild (string path) { return Find (path); }
		public void DetachChildren ()
		{
			foreach (Transform c in children.ToArray ())
				c.parent = null;
		}
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

		public void Rotate (Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler (eulers);
			if (relativeTo == Space.Self)
				localRot = localRot * q;
			else
				rotation = q * rotation;
		}
		public void Rotate (float x, float y, float z, Space relativeTo = Space.Self) { Rotate (new Vector3 (x, y, z), relativeTo); }
		public void Translate (Vector3 v, Space relativeTo = Space.Self) { position += relativeTo == Space.Self ? TransformDirection (v) : v; }
		public void Translate (float x, float y, float z, Space relativeTo = Space.Self) { Translate (new Vector3 (x, y, z), relativeTo); }
		public void LookAt (Transform target)
		{
			if (target)
				LookAt (target.position);
		}
		public void LookAt (Vector3 worldPosition)
		{
			if (worldPosition != position)
				rotation = Quaternion.LookRotation (worldPosition - position);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal object wait;
		internal int frame, tick;
		internal float until;
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		/// <summary>
		/// The limits are dropped here, whereas Unity's RangeAttribute keeps them in its min and
		/// max fields.
		/// </summary>
		public RangeAttribute (float min, float max) { }
	}

	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}

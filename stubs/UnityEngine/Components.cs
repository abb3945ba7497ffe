// Stand-in for the game engine (UnityEngine): the built-in components, held as plain state; no physics engine, renderer or sound.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	// A box turned and scaled with its object; its world box (the corners enclosed along the world axes) is the plain
	// physics' first cut.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3[] Corners ()
		{
			var corners = new Vector3[8];
			for (int i = 0; i < 8; i++)
				corners [i] = transform.TransformPoint (center + Vector3.Scale (size / 2, new Vector3 ((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
			return corners;
		}

		internal void Bounds (out Vector3 min, out Vector3 max)
		{
			min = Vector3.one * float.MaxValue;
			max = Vector3.one * float.MinValue;
			foreach (Vector3 p in Corners ()) {
				min = Vector3.Min (min, p);
				max = Vector3.Max (max, p);
			}
		}

		// Two boxes touch unless their corners fall apart along one of their edges or a cross of two of them.
		internal bool Touches (BoxCollider other)
		{
			Vector3[] a = Corners (), b = other.Corners ();
			Vector3[] edges = { a [1] - a [0], a [2] - a [0], a [4] - a [0], b [1] - b [0], b [2] - b [0], b [4] - b [0] };
			var axes = edges.Concat (edges.Take (3).SelectMany (x => edges.Skip (3).Select (y => Vector3.Cross (x, y))));
			foreach (Vector3 axis in axes.Where (v => v.sqrMagnitude > 1e-12f))
				if (a.Max (p => Vector3.Dot (p, axis)) < b.Min (p => Vector3.Dot (p, axis)) || b.Max (p => Vector3.Dot (p, axis)) < a.Min (p => Vector3.Dot (p, axis)))
					return false;
			return true;
		}
	}

	public class WheelCollider : Collider
	{
		public float motorTorque;
		public float rpm;
		/// <summary>
		/// isGrounded and rpm are plain settable fields in this stub; in Unity both are read-only
		/// and come from the physics simulation.
		/// </summary>
		public bool isGrounded;

		// A plain drive: rpm eases toward twice the motor torque; a wheel of radius 0.5 rolls pi / 60 units a second per rpm.
		internal void Spin () { rpm += (motorTorque * 2 - rpm) * 0.1f; }
		internal float speed { get { return rpm * Mathf.PI / 60; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		/// <summary>
		/// AddForce ignores its arguments in this stub; in Unity it pushes the body by the force on
		/// the next physics step.
		/// </summary>
		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force) { }

		// Rolls on its grounded wheels: along its forward by their mean speed, turning by the difference between its left
		// and its right wheels.
		internal void Roll ()
		{
			var wheels = GetComponentsInChildren<WheelCollider> ().Where (w => w.enabled && w.isGrounded).ToList ();
			var left = wheels.Where (w => Side (w) < 0).ToList ();
			var right = wheels.Where (w => Side (w) > 0).ToList ();
			if (wheels.Count > 0 && (constraints & RigidbodyConstraints.FreezePosition) == 0)
				transform.position += transform.forward * wheels.Average (w => w.speed) * Time.deltaTime;
			if (left.Count > 0 && right.Count > 0 && (constraints & RigidbodyConstraints.FreezeRotation) == 0)
				transform.Rotate (0, (left.Average (w => w.speed) - right.Average (w => w.speed)) / (right.Average (w => Side (w)) - left.Average (w => Side (w))) * Mathf.Rad2Deg * Time.deltaTime, 0);
		}
		float Side (WheelCollider w) { return Vector3.Dot (w.transform.position - transform.position, transform.right); }
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
		public Vector3 relativeForce;
	}

	// Moves its transform straight toward its destination at its speed until within stoppingDistance.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		Vector3 target;
		public bool hasPath { get; private set; }
		public bool isStopped;
		public Vector3 destination { get { return target; } set { SetDestination (value); } }
		public bool SetDestination (Vector3 target)
		{
			this.target = target;
			hasPath = true;
			return true;
		}
		public void Stop () { isStopped = true; }

		/// <summary>
		/// Unity's agent follows a path over the baked NavMesh with acceleration and a turning
		/// speed; this stub slides straight at full speed and turns at once.
		/// </summary>
		internal void Move ()
		{
			if (!hasPath || isStopped)
				return;
			Vector3 to = target - transform.position;
			float step = speed * Time.deltaTime;
			if (to.magnitude <= stoppingDistance || to.magnitude <= step) {
				if (to.magnitude > stoppingDistance)
					transform.position = target;
				hasPath = false;
				return;
			}
			transform.position += to.normalized * step;
			Vector3 flat = new Vector3 (to.x, 0, to.z);
			if (flat.sqrMagnitude > 1e-6f)
				transform.rotation = Quaternion.LookRotation (flat);
		}
	}

	// A plain perspective projection of the screen.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		public static Camera main {
			get { return Engine.SceneObjects ().Where (g => g.tag == "MainCamera").SelectMany (g => g.GetComponents<Camera> ()).FirstOrDefault (c => c.enabled); }
		}
		float Focal { get { return Screen.height / 2f / Mathf.Sin (fieldOfView * Mathf.Deg2Rad / 2) * Mathf.Cos (fieldOfView * Mathf.Deg2Rad / 2); } }
		// Screen pixels per world unit at the given depth.
		float Scale (float depth) { return orthographic ? Screen.height / 2f / orthographicSize : Focal / (Mathf.Abs (depth) < 1e-6f ? 1e-6f : depth); }
		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 d = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			float f = Scale (d.z);
			return new Vector3 (Screen.width / 2f + d.x * f, Screen.height / 2f + d.y * f, d.z);
		}
		public Vector3 ScreenToWorldPoint (Vector3 s)
		{
			float k = 1 / Scale (s.z);
			Vector3 d = new Vector3 ((s.x - Screen.width / 2f) * k, (s.y - Screen.height / 2f) * k, s.z);
			return transform.position + transform.rotation * d;
		}
		public Ray ScreenPointToRay (Vector3 s) { return new Ray (transform.position, ScreenToWorldPoint (new Vector3 (s.x, s.y, 1)) - transform.position); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Material () { }
		public Material (Material source)
		{
			name = source.name;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material[] own = { new Material () };
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public Material material { get { return own [0]; } set { own [0] = value; } }
		public Material[] materials { get { return (Material[])own.Clone (); } set { own = (Material[])value.Clone (); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AudioClip : Object
	{
	}

	// Sound state only: what plays and how loud.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public int oneShots;
		/// <summary>
		/// isPlaying stays true here until Stop, even with no clip; in Unity it turns false when a
		/// clip that does not loop ends.
		/// </summary>
		public void Play ()
		{
			if (isActiveAndEnabled)
				isPlaying = true;
		}
		public void Stop () { isPlaying = false; }
		public void PlayOneShot (AudioClip clip, float volumeScale = 1)
		{
			if (isActiveAndEnabled)
				oneShots++;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, int> ints = new Dictionary<string, int> ();
		public void SetInteger (string name, int value) { ints [name] = value; }
		public int GetInteger (string name) { int v; return ints.TryGetValue (name, out v) ? v : 0; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public int emitted;
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void Emit (int count) { emitted += count; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		/// <summary>
		/// In Unity, gameObject and transform give the hit rigidbody's object when there is one;
		/// this stub always gives the collider's own.
		/// </summary>
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.GetComponentInParent<Rigidbody> (); } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		/// <summary>
		/// Unity returns the hit rigidbody's transform when there is one; this stub always returns
		/// the collider's.
		/// </summary>
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponentInParent<Rigidbody> (); } }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[System.Flags]
	public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112 }
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount = 1;
		public Color color = Color.white;
	}
}

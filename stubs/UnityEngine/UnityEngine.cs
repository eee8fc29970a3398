// A plain stand-in for the Unity engine, not the engine itself: only the members that the game's
// scripts call, doing what Unity does with them. Components live and die as in Unity (Awake,
// OnEnable, Start, FixedUpdate, Update, OnDisable, coroutines, Destroy at the end of the frame).
// There is no rendering and no physics solver: a frame moves each non-kinematic Rigidbody by its
// velocity, and trigger contacts are the host's to deliver with SendMessage. Engine.Frame, which
// Unity doesn't have, is the host's call that plays one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<GameObject> pending = new List<GameObject>();
		private static int frame;
		private static double time;

		/// <summary>
		/// Plays one frame: Start where due, FixedUpdate, the rigidbody moves, Update, the
		/// coroutines whose wait is over, then the pending Destroy calls.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			frame++;
			time += deltaTime;
			Time.deltaTime = deltaTime;
			CallAll("Start");
			CallAll("FixedUpdate");
			foreach (Rigidbody body in components.OfType<Rigidbody>().Where(b => b.gameObject.active && !b.isKinematic).ToList())
				body.transform.position += body.velocity * deltaTime;
			CallAll("Update");
			foreach (Routine routine in routines.ToList())
			{
				// The small margin absorbs the rounding of float frame times summed up to a wait.
				if (routines.Contains(routine) && routine.frame < frame && routine.until <= time + 1e-5)
					Step(routine);
			}
			GameObject[] doomed = pending.ToArray();
			pending.Clear();
			foreach (GameObject go in doomed)
				go.DestroyNow();
			components.RemoveAll(c => c.destroyed);
		}

		// Start goes to the enabled behaviours of active objects that haven't started, the other
		// messages to those that have.
		private static void CallAll(string message)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
			{
				if (behaviour.gameObject.active && behaviour.enabled && behaviour.started == (message != "Start"))
				{
					behaviour.started = true;
					behaviour.Call(message);
				}
			}
		}

		internal static void Run(Routine routine)
		{
			routines.Add(routine);
			Step(routine);
		}

		private static void Step(Routine routine)
		{
			if (!routine.routine.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			routine.frame = frame;
			routine.until = time + ((routine.routine.Current as WaitForSeconds)?.seconds ?? 0);
		}
	}

	internal class Routine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal int frame;
		internal double until;
	}

	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>Carried out at the end of the frame, with the children; null is ignored.</summary>
		public static void Destroy(GameObject obj)
		{
			if (obj != null)
				Engine.pending.Add(obj);
		}

		/// <summary>Clones a blank object, such as a placeholder prefab, at the given pose.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed;
			bool bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return base.Equals(other); }

		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class GameObject : Object
	{
		public int layer;
		public readonly Transform transform = new Transform();
		internal readonly List<Component> components = new List<Component>();
		// Whether the object counted as active in the hierarchy when last brought up to date.
		internal bool active = true;
		private bool activeSelfValue = true;

		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
			components.Add(transform);
		}

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get { return activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelfValue = value;
			Refresh();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			Engine.components.Add(component);
			if (active)
				(component as MonoBehaviour)?.Activate();
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>Reaches every behaviour of the object, disabled ones too.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				behaviour.Call(methodName, value);
		}

		// Brings Awake, OnEnable and OnDisable up to date with whether this object and its children
		// are active; a destroyed object is inactive, and deactivation stops its coroutines.
		internal void Refresh()
		{
			bool now = activeInHierarchy && !destroyed;
			if (now != active)
			{
				active = now;
				foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				{
					if (now)
						behaviour.Activate();
					else
					{
						if (behaviour.enabled)
							behaviour.Call("OnDisable");
						Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, behaviour));
					}
				}
			}
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Refresh();
		}

		internal void DestroyNow()
		{
			MarkDestroyed();
			Refresh();
			transform.parent?.children.Remove(transform);
		}

		private void MarkDestroyed()
		{
			destroyed = true;
			components.ForEach(c => c.destroyed = true);
			foreach (Transform child in transform.children)
				child.gameObject.MarkDestroyed();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		/// <summary>The object and its descendants; inactive objects are skipped.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			return Found<T>(gameObject).ToArray();
		}

		private static IEnumerable<T> Found<T>(GameObject go)
		{
			if (!go.active)
				return Enumerable.Empty<T>();
			return go.components.OfType<T>().Concat(go.transform.children.SelectMany(c => Found<T>(c.gameObject)));
		}
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue)
					return;
				enabledValue = value;
				if (gameObject.active && this is MonoBehaviour behaviour)
					behaviour.Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake;
		internal bool started;

		/// <summary>Runs the routine at once up to its first yield.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Run(new Routine { owner = this, routine = routine });
		}

		public void StartCoroutine(string methodName)
		{
			Engine.Run(new Routine { owner = this, routine = (IEnumerator)Call(methodName), name = methodName });
		}

		/// <summary>Stops only the coroutines that were started by this name.</summary>
		public void StopCoroutine(string methodName)
		{
			Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, this) && r.name == methodName);
		}

		internal void Activate()
		{
			if (!awake)
			{
				awake = true;
				Call("Awake");
			}
			if (enabled)
				Call("OnEnable");
		}

		// Calls the script's method of that name, public or not, as Unity's messages do.
		internal object Call(string method, object value = null)
		{
			MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object[] args = info?.GetParameters().Length > 0 ? new[] { value } : null;
			return info?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentValue;
		private N.Vector3 localPosition;
		private N.Quaternion localRotation = N.Quaternion.Identity;

		private N.Vector3 WorldPosition { get { return parentValue is null ? localPosition : parentValue.WorldPosition + N.Vector3.Transform(localPosition, parentValue.WorldRotation); } }

		private N.Quaternion WorldRotation { get { return parentValue is null ? localRotation : parentValue.WorldRotation * localRotation; } }

		/// <summary>Setting it keeps the world pose.</summary>
		public Transform parent
		{
			get { return parentValue; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				parentValue?.children.Remove(this);
				parentValue = value;
				value?.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				gameObject.Refresh();
			}
		}

		public Vector3 position
		{
			get { return new Vector3(WorldPosition); }
			set { localPosition = parentValue is null ? value.n : N.Vector3.Transform(value.n - parentValue.WorldPosition, N.Quaternion.Inverse(parentValue.WorldRotation)); }
		}

		public Quaternion rotation
		{
			get { return new Quaternion(WorldRotation); }
			set { localRotation = parentValue is null ? value.q : N.Quaternion.Inverse(parentValue.WorldRotation) * value.q; }
		}

		public Vector3 eulerAngles
		{
			get { return Quaternion.Angles(WorldRotation); }
			set { rotation = new Quaternion(Quaternion.Rotation(value)); }
		}

		public Vector3 localEulerAngles
		{
			get { return Quaternion.Angles(localRotation); }
			set { localRotation = Quaternion.Rotation(value); }
		}

		public Vector3 forward { get { return new Vector3(N.Vector3.Transform(N.Vector3.UnitZ, WorldRotation)); } }

		public Vector3 up { get { return new Vector3(N.Vector3.Transform(N.Vector3.UnitY, WorldRotation)); } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return new Vector3(N.Vector3.Transform(position.n - WorldPosition, N.Quaternion.Inverse(WorldRotation)));
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			N.Quaternion turn = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.n), angle / Mathf.Rad2Deg);
			rotation = new Quaternion(relativeTo == Space.Self ? WorldRotation * turn : turn * WorldRotation);
		}
	}

	public enum Space
	{
		World,
		Self
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;

		/// <summary>
		/// Pushes a non-kinematic body away from the centre, less with distance and not at all
		/// beyond the range, as a force over one frame on a body of unit mass.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (isKinematic || distance == 0 || distance > explosionRadius)
				return;
			velocity += away * (explosionForce * (1 - distance / explosionRadius) * Time.deltaTime / distance);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }

		internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public float magnitude { get { return n.Length(); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.n + b.n); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.n - b.n); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.n * d); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		/// <summary>The angle in degrees between the two directions.</summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			float lengths = from.magnitude * to.magnitude;
			return lengths == 0 ? 0 : MathF.Acos(Math.Clamp(N.Vector3.Dot(from.n, to.n) / lengths, -1, 1)) * Mathf.Rad2Deg;
		}

		/// <summary>
		/// Turns current toward target by at most maxRadiansDelta, its length toward target's by at
		/// most maxMagnitudeDelta. Opposite directions turn about the vertical.
		/// </summary>
		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			N.Vector3 axis = N.Vector3.Cross(current.n, target.n);
			if (axis == N.Vector3.Zero)
				axis = N.Vector3.UnitY;
			N.Vector3 direction = Angle(current, target) / Mathf.Rad2Deg <= maxRadiansDelta
				? N.Vector3.Normalize(target.n)
				: N.Vector3.Transform(N.Vector3.Normalize(current.n), N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), maxRadiansDelta));
			float length = current.magnitude + Math.Clamp(target.magnitude - current.magnitude, -maxMagnitudeDelta, maxMagnitudeDelta);
			return new Vector3(direction * length);
		}
	}

	public struct Quaternion
	{
		internal N.Quaternion q;

		internal Quaternion(N.Quaternion q)
		{
			this.q = q;
		}

		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		/// <summary>Looks along forward with the top toward +Y.</summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			float pitch = Mathf.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z));
			return new Quaternion(Rotation(new Vector3(pitch, Mathf.Atan2(forward.x, forward.z), 0) * Mathf.Rad2Deg));
		}

		// Unity's Euler angles in degrees: Z first, then X, then Y.
		internal static N.Quaternion Rotation(Vector3 euler)
		{
			return N.Quaternion.CreateFromYawPitchRoll(euler.y / Mathf.Rad2Deg, euler.x / Mathf.Rad2Deg, euler.z / Mathf.Rad2Deg);
		}

		internal static Vector3 Angles(N.Quaternion q)
		{
			N.Vector3 forward = N.Vector3.Transform(N.Vector3.UnitZ, q);
			N.Vector3 right = N.Vector3.Transform(N.Vector3.UnitX, q);
			N.Vector3 up = N.Vector3.Transform(N.Vector3.UnitY, q);
			return new Vector3(Degrees(MathF.Asin(Math.Clamp(-forward.Y, -1, 1))), Degrees(MathF.Atan2(forward.X, forward.Z)), Degrees(MathF.Atan2(right.Y, up.Y)));
		}

		// From 0 up to 360, as Unity gives them.
		private static float Degrees(float radians)
		{
			float degrees = radians * Mathf.Rad2Deg % 360;
			return degrees < 0 ? degrees + 360 : degrees;
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = 180 / MathF.PI;

		public static float Atan2(float y, float x)
		{
			return MathF.Atan2(y, x);
		}

		public static float Clamp(float value, float min, float max)
		{
			return Math.Clamp(value, min, max);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp(t, 0, 1);
		}

		/// <summary>The shortest difference from current to target, from -180 up to 180.</summary>
		public static float DeltaAngle(float current, float target)
		{
			float delta = ((target - current) % 360 + 360) % 360;
			return delta > 180 ? delta - 360 : delta;
		}

		public static float LerpAngle(float a, float b, float t)
		{
			return a + DeltaAngle(a, b) * Math.Clamp(t, 0, 1);
		}
	}

	public static class Random
	{
		public static float Range(float min, float max)
		{
			return min + (float)System.Random.Shared.NextDouble() * (max - min);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Reads the Resources folder beside the built assemblies: a text file gives a TextAsset, a
		/// .prefab file a blank GameObject of that name, a missing path null.
		/// </summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".txt"))
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".txt") };
			if (File.Exists(file + ".prefab"))
				return new GameObject(Path.GetFileName(path));
			return null;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Material : Object
	{
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class HideInInspector : Attribute
	{
	}
}

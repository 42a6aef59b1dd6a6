// Plain stand-in for the Unity engine's object model and components (Unity is not to be had here): only what the
// scripts, the other stand-ins and the host use. Messages go by name through reflection, as the engine sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		public string name;
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Light light { get { return GetComponent<Light>(); } }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (!Host.loading && activeInHierarchy)
				Host.Enable(component);
			return component;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			if (Host.loading)
				return;
			foreach (var component in components.ToArray())
				if (value)
					Host.Enable(component);
				else if (component is MonoBehaviour && ((MonoBehaviour)component).enabled)
					((MonoBehaviour)component).Send("OnDisable");
		}

		/// <summary>
		/// An object with no behaviour that has the method does nothing here; Unity's SendMessage
		/// by default logs an error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
				behaviour.Send(methodName, value);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Calls a message by name on any visibility: the value is converted to the first parameter, and the
		// optional ones take their defaults.
		internal object Send(string methodName, params object[] values)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return null;
			var parameters = method.GetParameters();
			var arguments = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				var value = i < values.Length ? values[i] : null;
				var type = parameters[i].ParameterType;
				// A value of another type is converted, so a string "1" reaches an int parameter;
				// Unity does not convert message arguments.
				arguments[i] = value == null ? (parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null)
					: type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			return method.Invoke(this, arguments);
		}

		public void Invoke(string methodName, float time) { Host.Schedule(this, Time.time + time, () => Send(methodName)); }

		public void StartCoroutine(string methodName) { Step(Send(methodName) as IEnumerator); }

		void Step(IEnumerator routine)
		{
			if (routine.MoveNext())
				Host.Schedule(this, Time.time + (routine.Current is WaitForSeconds ? ((WaitForSeconds)routine.Current).seconds : 0), () => Step(routine));
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;

		// Setting the parent keeps the world position and rotation, as the engine does.
		public Transform parent
		{
			get { return parentTransform; }
			set { var p = position; var r = rotation; parentTransform = value; position = p; rotation = r; }
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(LossyScale(), p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var s = LossyScale();
			return Vector3.Scale(new Vector3(1 / s.x, 1 / s.y, 1 / s.z), Quaternion.Inverse(rotation) * (p - position));
		}

		Vector3 LossyScale() { return parent == null ? localScale : Vector3.Scale(parent.LossyScale(), localScale); }

		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void LookAt(Transform target, Vector3? worldUp = null) { LookAt(target.position, worldUp); }

		public void LookAt(Vector3 point, Vector3? worldUp = null)
		{
			if ((point - position).sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(point - position, worldUp ?? Vector3.up);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public Vector3 velocity;
		bool kinematic;

		// A kinematic body is moved by the scripts alone, so it keeps no speed of its own.
		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; if (value) velocity = Vector3.zero; }
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

		public void SetBool(int id, bool value) { bools[id] = value; }
		public bool GetBool(int id) { return bools.ContainsKey(id) && bools[id]; }

		public static int StringToHash(string name)
		{
			int hash = 0;
			foreach (char c in name)
				hash = hash * 31 + c;
			return hash;
		}
	}

	// A box of the given size around its transform.
	public class Collider : Behaviour
	{
		public Vector3 size = Vector3.one;
		public bool isTrigger;

		public Bounds bounds
		{
			get
			{
				var b = new Bounds { min = transform.position, max = transform.position };
				for (int i = 0; i < 8; i++)
				{
					var corner = transform.TransformPoint(Vector3.Scale(size * 0.5f, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1)));
					b.min = Vector3.Min(b.min, corner);
					b.max = Vector3.Max(b.max, corner);
				}
				return b;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }
	}
}

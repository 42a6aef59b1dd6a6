// The host side of the engine stand-in, not Unity's API: what the player does around the scripts. It loads a scene,
// runs frames (plain gravity and trigger entry, then Start, Update, timers, LateUpdate and OnGUI), clears the scene,
// and takes the device's input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static bool loading;
		static readonly List<Tuple<MonoBehaviour, float, Action>> timers = new List<Tuple<MonoBehaviour, float, Action>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		// Objects made in build get their fields set before any Awake or OnEnable, as a scene load does.
		public static void Load(Action build)
		{
			loading = true;
			build();
			loading = false;
			foreach (var o in objects.ToArray())
				if (o.activeInHierarchy)
					foreach (var component in o.components.ToArray())
						Enable(component);
		}

		internal static void Enable(Component component)
		{
			var behaviour = component as MonoBehaviour;
			if (behaviour == null)
				return;
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				behaviour.Send("Awake");
			}
			if (behaviour.enabled)
				behaviour.Send("OnEnable");
		}

		public static GameObject Find(string name) { return objects.FirstOrDefault(o => o.name == name); }

		public static void Run(float seconds, float step = 1 / 30f)
		{
			for (float t = 0; t < seconds - 1e-4f && !quit; t += step)
				Frame(step);
		}

		public static void Frame(float step = 1 / 30f)
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Physics();
			foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.started).ToArray())
			{
				behaviour.started = true;
				behaviour.Send("Start");
			}
			SendAll("Update");
			foreach (var timer in timers.Where(t => t.Item2 <= Time.time && t.Item1.gameObject.activeInHierarchy).ToArray())
			{
				timers.Remove(timer);
				timer.Item3();
			}
			SendAll("LateUpdate");
			GUI.drawn.Clear();
			SendAll("OnGUI");
			Input.escape = false;
			GUI.click = null;
		}

		static IEnumerable<T> Live<T>() where T : Behaviour
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().Where(b => b.enabled);
		}

		internal static void SendAll(string message, object value = null)
		{
			foreach (var behaviour in Live<MonoBehaviour>().ToArray())
				if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					behaviour.Send(message, value);
		}

		internal static void Schedule(MonoBehaviour owner, float time, Action action) { timers.Add(Tuple.Create(owner, time, action)); }

		// A falling body gains g each second; a trigger and a body with a Rigidbody that start to overlap both hear of it.
		static void Physics()
		{
			foreach (var body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null && b.useGravity && !b.isKinematic))
			{
				body.velocity.y -= 9.81f * Time.deltaTime;
				body.transform.position += body.velocity * Time.deltaTime;
			}
			var colliders = Live<Collider>().Select(c => Tuple.Create(c, c.bounds)).ToArray();
			var now = new HashSet<Tuple<Collider, Collider>>();
			foreach (var a in colliders)
				foreach (var b in colliders)
					if (a.Item1.isTrigger && !b.Item1.isTrigger && b.Item1.rigidbody != null && a.Item2.Intersects(b.Item2))
					{
						var pair = Tuple.Create(a.Item1, b.Item1);
						now.Add(pair);
						if (!touching.Contains(pair))
						{
							a.Item1.gameObject.SendMessage("OnTriggerEnter", b.Item1);
							b.Item1.gameObject.SendMessage("OnTriggerEnter", a.Item1);
						}
					}
			touching = now;
		}

		// Every script hears OnDisable, and nothing is left running.
		public static void Clear()
		{
			foreach (var behaviour in Live<MonoBehaviour>().ToArray())
				behaviour.Send("OnDisable");
			objects.Clear();
			timers.Clear();
			touching.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Input.acceleration = Vector3.zero;
			quit = false;
		}

		public static void PressEscape() { Input.escape = true; }

		// A click at this screen point (GUI coordinates, from the top left) for the next frame.
		public static void Click(float x, float y) { GUI.click = new Vector3(x, y, 0); }

		public static void Pause() { SendAll("OnApplicationPause", true); }
	}
}

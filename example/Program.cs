/*
 * Drives the Christmas scene from text commands. Main builds the scene, then reads standard input
 * one line at a time until input ends or Host.quit is set. Do hands each line's words to the host,
 * the gesture helper or a tween. A thrown exception is reported, and the loop goes on. After every
 * non-empty line, Print writes the camera, the light, the GUI items drawn and, once a ride has
 * begun, the tween's progress.
 */
using System;
using System.Globalization;
using TouchScript.Gestures;
using UnityEngine;

/// <summary>
/// The start: plays the host's part. It loads the scene, then takes one command a line from standard input and prints
/// the camera, the light and what the GUI drew after each.
/// </summary>
public static class Program
{
	static dynamic ride;

	public static void Main()
	{
		// Invariant culture keeps parsed and printed numbers in one format, with a dot as the
		// decimal point.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		ChristmasScene.Build();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			try
			{
				if (!Do(words))
					Console.WriteLine("unknown command: " + line);
			}
			catch (Exception e)
			{
				Console.WriteLine("cannot do '" + line + "': " + (e.InnerException ?? e).Message);
			}
			// Runs even after an unknown or failed command, so every non-empty input line gets a
			// state report.
			Print();
		}
	}

	static GameObject Find(string name)
	{
		var o = Host.Find(name);
		// The exception, like a missing word's index error, is caught in Main and reported as that
		// command's error.
		if (o == null)
			throw new ArgumentException("no object named " + name);
		return o;
	}

	static float F(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static bool Do(string[] w)
	{
		switch (w[0])
		{
			case "wait": Host.Run(F(w[1])); return true;
			case "tap": var p = Find(w[1]).transform.position; Gesture.Touch(Find(w[1]), p, p); return true;
			case "drag":
				var from = Find(w[1]).transform.position;
				var by = new Vector3(F(w[2]), F(w[3]), F(w[4]));
				// Six touch points in quarter steps, with the end repeated; a drag of 0 0 1 passes
				// z +0.25, +0.5, +0.75, +1 and +1 again.
				Gesture.Touch(Find(w[1]), from, from + by * 0.25f, from + by * 0.5f, from + by * 0.75f, from + by, from + by);
				return true;
			case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), 0); return true;
			// Only escape is accepted, and any other key falls through as unknown; one frame runs
			// afterwards.
			case "key": if (w[1] != "escape") return false; Host.PressEscape(); Host.Frame(); return true;
			case "click": Host.Click(F(w[1]), F(w[2])); Host.Run(2 / 30f); return true;
			case "pause": Host.Pause(); return true;
			case "quit": Application.Quit(); return true;
			// The optional fourth word is the message argument; without it null is sent.
			case "send": Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null); return true;
			case "ride": return Ride(w[1]);
			case "show": Show(Find(w[1])); return true;
		}
		return false;
	}

	// The path tweens: the rider goes along the shape's curve, or along its spline shifted to the shape's place.
	static bool Ride(string path)
	{
		var shape = Find("shape").GetComponent<MegaShape>();
		if (path == "shape")
		{
			var property = new MegaShapeTweenProperty(shape);
			property.AddSpecificRange(0.3f, 0.7f, 0.2f, MegaShapeTweenProperty.LookType.ForwardPlusBackward);
			ride = property;
		}
		else if (path == "spline")
			ride = new MegaSplineTweenProperty(shape.splines[0], shape.transform.position);
		else
			return false;
		// Tweens already on the rider are killed first, so only the new three-second ride moves
		// it. An unknown path returned earlier and kept the old ride.
		Go.killAllTweensWithTarget(Find("rider").transform);
		Go.to(Find("rider").transform, 3, new GoTweenConfig().addTweenProperty(ride));
		return true;
	}

	static void Show(GameObject o)
	{
		var text = o.name + (o.activeSelf ? " active" : " inactive") + " at " + o.transform.position + " rotation " + o.transform.eulerAngles;
		if (o.GetComponent<Collider>() != null)
			text += " collider " + (o.GetComponent<Collider>().enabled ? "on" : "off");
		if (o.GetComponent<Animator>() != null)
			text += " shouldFly " + o.GetComponent<Animator>().GetBool(Game09Controller.shouldFlyBool);
		if (o.GetComponent<AudioSource>() != null)
			text += " sound " + (o.GetComponent<AudioSource>().isPlaying ? "on" : "off");
		Console.WriteLine(text);
	}

	static void Print()
	{
		var camera = Find("camera");
		Console.WriteLine("camera " + camera.GetComponent<CameraController>().currentPosition + " at " + camera.transform.position + " rotation "
			+ camera.transform.eulerAngles + " fov " + camera.GetComponent<Camera>().fieldOfView + " light " + Find("main_light").light.intensity.ToString("F2"));
		foreach (var drawn in GUI.drawn)
			Console.WriteLine("gui " + drawn);
		// ride is dynamic, so alphaPosition and isPositionWithinRange are resolved at run time on
		// whichever property type was made.
		if (ride != null)
			Console.WriteLine("ride alpha " + ride.alphaPosition.ToString("F2") + " range " + ride.isPositionWithinRange());
	}
}

using System;
using TouchScript.Gestures;
using UnityEngine;
using Xunit;

// Engine state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs on the example's scene, loaded anew, with the frames run by the engine stand-in.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest()
	{
		Host.Clear();
		ChristmasScene.Build();
	}

	public void Dispose()
	{
		Host.Clear();
	}

	protected static GameObject Find(string name) { return Host.Find(name); }

	protected static CameraController Controller { get { return Find("camera").GetComponent<CameraController>(); } }

	protected static Transform CameraTransform { get { return Find("camera").transform; } }

	protected static void Tap(string name)
	{
		var p = Find(name).transform.position;
		Gesture.Touch(Find(name), p, p);
	}

	protected static void Drag(string name, Vector3 by)
	{
		var p = Find(name).transform.position;
		Gesture.Touch(Find(name), p, p + by * 0.5f, p + by, p + by);
	}

	protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True((expected - actual).sqrMagnitude < tolerance * tolerance, "expected " + expected + ", got " + actual);
	}

	// The camera faces the point.
	protected static void Faces(Vector3 point)
	{
		Near((point - CameraTransform.position).normalized, CameraTransform.rotation * Vector3.forward);
	}
}

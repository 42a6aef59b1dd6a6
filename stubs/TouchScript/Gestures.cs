// Working replacement for the TouchScript gesture library (not to be had from any registry here), written from the
// scripts' calls. The host hands an object a touch in world points; it reaches every gesture on the object while the
// object is active and its collider, if it has one, is enabled. A touch that ends near where it began is a tap; one
// that moves is a pan.
using System;
using System.Linq;
using UnityEngine;

namespace TouchScript.Gestures
{
	public class Gesture : MonoBehaviour
	{
		public enum GestureState { Began, Changed, Ended }

		public event EventHandler<GestureStateChangeEventArgs> StateChanged;

		// Host side: the first point is where the touch begins, the last where it ends, the others are moves.
		public static void Touch(GameObject target, params Vector3[] points)
		{
			if (!target.activeInHierarchy || (target.GetComponent<Collider>() != null && !target.GetComponent<Collider>().enabled))
				return;
			foreach (var gesture in target.components.OfType<Gesture>().Where(g => g.enabled))
				gesture.touched(points);
		}

		protected virtual void touched(Vector3[] points) { }

		protected void setState(GestureState state)
		{
			if (StateChanged != null)
				StateChanged(this, new GestureStateChangeEventArgs(state));
		}
	}

	public class GestureStateChangeEventArgs : EventArgs
	{
		public GestureStateChangeEventArgs(Gesture.GestureState state) { State = state; }

		public Gesture.GestureState State { get; private set; }
	}

	public class TapGesture : Gesture
	{
		public event EventHandler<EventArgs> Tapped;

		protected override void touched(Vector3[] points)
		{
			if ((points[points.Length - 1] - points[0]).sqrMagnitude < 0.01f && Tapped != null)
				Tapped(this, EventArgs.Empty);
		}
	}
}

namespace TouchScript.Gestures.Simple
{
	public class SimplePanGesture : Gesture
	{
		// The move since the last change, in world space.
		public Vector3 WorldDeltaPosition { get; private set; }

		protected override void touched(Vector3[] points)
		{
			bool began = false;
			for (int i = 1; i < points.Length; i++)
			{
				WorldDeltaPosition = points[i] - points[i - 1];
				if (WorldDeltaPosition.sqrMagnitude == 0)
					continue;
				if (!began)
					setState(GestureState.Began);
				began = true;
				setState(GestureState.Changed);
			}
			if (began)
				setState(GestureState.Ended);
		}
	}
}

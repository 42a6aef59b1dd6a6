// Working replacement for the MegaShapes spline library (not to be had from any registry here), written from the
// scripts' calls: splines of knot points joined by straight segments, sampled by fraction of length.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum MegaAxis { X, Y, Z }

public class MegaSpline
{
	public List<Vector3> knots = new List<Vector3>();
	public bool reverse;

	// The point at that fraction of the length (type true) or of the knots (type false), in the spline's space; knot
	// gets the segment. Alpha beyond 0..1 is clamped, and reverse runs the spline backwards.
	public Vector3 InterpCurve3D(float alpha, bool type, ref int knot)
	{
		alpha = Math.Clamp(alpha, 0, 1);
		if (reverse)
			alpha = 1 - alpha;
		var lengths = Enumerable.Range(0, knots.Count - 1).Select(i => type ? (float)Math.Sqrt((knots[i + 1] - knots[i]).sqrMagnitude) : 1).ToArray();
		float d = alpha * lengths.Sum();
		for (knot = 0; knot < lengths.Length - 1 && d > lengths[knot]; knot++)
			d -= lengths[knot];
		return knots[knot] + (knots[knot + 1] - knots[knot]) * (lengths[knot] > 0 ? d / lengths[knot] : 0);
	}
}

public class MegaShape : MonoBehaviour
{
	public List<MegaSpline> splines = new List<MegaSpline>();
	// The mesh, as points sampled along every spline in the shape's space.
	public List<Vector3> meshPoints = new List<Vector3>();

	// The world point at that fraction of the curve.
	public Vector3 InterpCurve3D(int curve, float alpha, bool type)
	{
		int knot = 0;
		return transform.TransformPoint(splines[curve].InterpCurve3D(alpha, type, ref knot));
	}

	public void BuildMesh()
	{
		int knot = 0;
		meshPoints = splines.SelectMany(s => Enumerable.Range(0, 21).Select(i => s.InterpCurve3D(i / 20f, true, ref knot))).ToList();
	}
}

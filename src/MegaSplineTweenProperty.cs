/*
 * Moves a tween target along a MegaSpline in the same way as the MegaShape property, sampling the
 * spline at an eased alpha and at a tangent step either side, positioning the target and aiming it
 * at the point ahead. It also adds a fixed shift to every sample and sets the spline's reverse
 * flag from the tween direction before any sampling happens. Orientation ranges work as in the
 * shape version, with the first range that strictly contains alpha chosen.
 */
using UnityEngine;
using System.Collections.Generic;

public class MegaSplineTweenProperty : AbstractTweenProperty
{	
	public struct AlphaRange
	{
	  public float min;
	  public float max;
	  public float back;
	  public LookType lookType;
	}
	
	public enum LookType
	{
	  Up,
	  ForwardPlusBackward
	}
	
	protected bool _useLocalPosition;
	public float alphaPosition;
	
	protected Transform _target;
	protected Vector3 _startValue;
	/// <summary>
	/// A constant offset added to the position and to both tangent samples, so the facing direction
	/// stays consistent with the shifted path.
	/// </summary>
	protected Vector3 _shiftPosition;
	
	private MegaSpline	_path;
	private List<AlphaRange>	_alphaRangeList = new List<AlphaRange>();
	private float _tangentStep;
	
	
	private LookType	_defaultLookType;
	
	private int 		_knot;
	
	public MegaSplineTweenProperty( MegaSpline path, Vector3 shiftPosition, bool isRelative = false, bool useLocalPosition = false, float tangentStep = .01f, LookType defaultLookType = LookType.Up ) : base( isRelative )
	{
		_path = path;
		_useLocalPosition = useLocalPosition;
		_tangentStep = tangentStep;
		_defaultLookType = defaultLookType;
		_shiftPosition = shiftPosition;
	}
	
	
	public bool useLocalPosition
	{
		[System.Diagnostics.DebuggerStepThrough]
		get { return _useLocalPosition; }
	}
	
	
	public void AddSpecificRange(float minAlphaPosition, float maxAlphaPosition, float backAlphaPosition, LookType lookType)
	{
	  AlphaRange newRange= new AlphaRange();
	  newRange.min = minAlphaPosition;
	  newRange.max = maxAlphaPosition;
	  newRange.back = backAlphaPosition;
	  newRange.lookType = lookType;
	  
	  _alphaRangeList.Add(newRange);
	}
	
	public float isPositionWithinRange()
	{
	  foreach(AlphaRange alphaRange in _alphaRangeList)
	  {
	    if(alphaPosition > alphaRange.min && alphaPosition < alphaRange.max)
		{
		   return alphaRange.back;
		}
	  }
	  
	  return -1.0f;
	}
	
	#region AbstractTweenProperty
	
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
	
	
	public override bool Equals( object obj )
	{
		if( base.Equals( obj ) )
			return ( obj as MegaSplineTweenProperty )._useLocalPosition == _useLocalPosition;
		
		var otherVector = obj as PositionTweenProperty;
		if( otherVector != null )
			return _useLocalPosition == otherVector.useLocalPosition;
		return false;
	}
	

	public override void prepareForUse()
	{
		_target = _ownerTween.target as Transform;
		
		if( _ownerTween.isFrom )
		{
			// The flag is written on every prepare, so a spline used by a from tween and then by a
			// to tween is switched back.
			_path.reverse = true;
		}
		else
		{
			_path.reverse = false;
		}
		
		if( _ownerTween.isFrom )
		{
			// Each InterpCurve3D call passes _knot by reference, so the spline can update it; in
			// tick the three samples share it in the order pos, next, prev.
			_startValue = _path.InterpCurve3D(1.0f, true, ref _knot);
			alphaPosition = 1.0f;
		}
		else
		{
			alphaPosition = 0.0f;
		
			if( _useLocalPosition )
				_startValue = _target.localPosition;
			else
				_startValue = _target.position;
		}
	}
	
	
	public override void tick( float totalElapsedTime )
	{
		alphaPosition = _easeFunction( totalElapsedTime, 0, 1, _ownerTween.duration);
		Vector3 pos = _path.InterpCurve3D(alphaPosition, true, ref _knot);
		
		if( _isRelative )
		{
			pos += _startValue;
		}
		
		// The shift is added after the relative offset; for example, start (1,0,0), shift (0,2,0)
		// and curve point (0,0,3) give (1,2,3).
		pos += _shiftPosition;
		
		// get the delta we need to walk along the spline
		Vector3 nextPos = _path.InterpCurve3D(alphaPosition + _tangentStep, true, ref _knot) + _shiftPosition + (_isRelative ? _startValue : Vector3.zero);
		Vector3 prevPos = _path.InterpCurve3D(alphaPosition - _tangentStep, true, ref _knot) + _shiftPosition + (_isRelative ? _startValue : Vector3.zero);
		
		//get the look type
		LookType lookType = _defaultLookType;
		foreach(AlphaRange alphaRange in _alphaRangeList)
	  	{
	    	if(alphaPosition > alphaRange.min 
			&& alphaPosition < alphaRange.max)
		{
		   lookType = alphaRange.lookType;
		   break;
		}
	 	}
		
		// set the position
		if( _useLocalPosition )
			_target.localPosition = pos;
		else
			_target.position = pos;
		
		switch(lookType)
		  {
		    case LookType.Up:
		      _target.LookAt ( nextPos, Vector3.up );
		      break;
		    case LookType.ForwardPlusBackward:
		      // The same up vector as the shape version: the offsets from the target to the next
		      // and previous samples, summed, which point into a bend.
		      _target.LookAt ( nextPos, (nextPos + prevPos - (2 * _target.position)) );
		      break;
		  }
	}
	
	
	
	#endregion
	
}

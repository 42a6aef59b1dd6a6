/*
 * Moves a tween target along the first curve of a MegaShape. prepareForUse fixes the start point
 * and alpha, then each tick turns elapsed time into an eased alpha, samples the curve there and a
 * tangent step either side, moves the target and turns it to face the point ahead. Ranges added
 * with AddSpecificRange replace the default orientation mode while alpha lies strictly inside
 * them, and isPositionWithinRange reads the same ranges to report a back value.
 */
using UnityEngine;
using System.Collections.Generic;

public class MegaShapeTweenProperty : AbstractTweenProperty
{	
	/// <summary>
	/// One alpha window; both bounds are exclusive, so an alpha equal to min or max falls outside
	/// it.
	/// </summary>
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
	
	private MegaShape	_path;
	private List<AlphaRange>	_alphaRangeList = new List<AlphaRange>();
	private float _tangentStep;
	
	
	private LookType	_defaultLookType;
	
	private int 		_knot;
	
	public MegaShapeTweenProperty( MegaShape path, bool isRelative = false, bool useLocalPosition = false, float tangentStep = .01f, LookType defaultLookType = LookType.Up ) : base( isRelative )
	{
		_path = path;
		_useLocalPosition = useLocalPosition;
		_tangentStep = tangentStep;
		_defaultLookType = defaultLookType;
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
	
	/// <summary>
	/// Returns the back value of the first range, in insertion order, that strictly contains the
	/// current alphaPosition, or -1 when none does, including when no range was added.
	/// </summary>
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
			return ( obj as MegaShapeTweenProperty )._useLocalPosition == _useLocalPosition;
		
		var otherVector = obj as PositionTweenProperty;
		if( otherVector != null )
			return _useLocalPosition == otherVector.useLocalPosition;
		return false;
	}
	

	public override void prepareForUse()
	{
		_target = _ownerTween.target as Transform;
		// In a from tween the start is the curve's end point and alpha begins at 1; otherwise the
		// target's current position, local or world per the flag, is kept as the offset that
		// relative ticks add.
		if( _ownerTween.isFrom )
		{
			_startValue = _path.InterpCurve3D(0, 1.0f, true);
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
		// The ease maps elapsed time to a fraction starting at 0 and changing by 1 over the
		// duration, which is then used directly as the curve parameter.
		alphaPosition = _easeFunction( totalElapsedTime, 0, 1, _ownerTween.duration);
		Vector3 pos = _path.InterpCurve3D(0, alphaPosition, true);
		
		if( _isRelative )
		{
			pos += _startValue;
		}
		
		// get the delta we need to walk along the spline
		Vector3 nextPos = _path.InterpCurve3D(0, alphaPosition + _tangentStep, true) + (_isRelative ? _startValue : Vector3.zero);
		Vector3 prevPos = _path.InterpCurve3D(0, alphaPosition - _tangentStep, true) + (_isRelative ? _startValue : Vector3.zero);
		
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
			{
				Debug.Log(pos);
				_target.position = pos;
			}
		
		switch(lookType)
		  {
		    case LookType.Up:
		      _target.LookAt ( nextPos, Vector3.up );
		      break;
		    case LookType.ForwardPlusBackward:
		      // The up vector is (next - pos) + (prev - pos), which points toward the inside of a
		      // bend; for example, samples at (1,0,1) and (-1,0,1) around (0,0,0) give an up of
		      // (0,0,2).
		      _target.LookAt ( nextPos, (nextPos + prevPos - (2 * _target.position)) );
		      break;
		  }
	}
	
	#endregion
	
}

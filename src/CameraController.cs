/*
 * Moves the scene camera between named states kept as strings in currentPosition ("menu", "read",
 * "index", "game", "zoom"). Each MoveTo method records the targets and cancels tweens on the
 * camera transform. It then tweens the lookAt helper to the new look-at point and moves the camera
 * with a CameraPositionTweenProperty that re-aims at lookAt on every tick; all but the zoom move
 * also fade the main light. isAtTargetPosition is false from the start of a move until the camera
 * tween's completion callback sets it. While idle in a game state, LateUpdate pans the camera by
 * device tilt inside a collider's bounds; in follow mode it only re-aims.
 */
using UnityEngine;
using System;

public class CameraController : MonoBehaviour {
	
	public Vector3 loadPosition;
	public Vector3 menuPosition;
	public Vector3 menuLookAtPosition;
	public Vector3 readPosition;
	public Vector3 readLookAtPosition;
	/// <summary>
	/// gamePosition, gameLookAtPosition, gameMainLightIntensity and gameAccelerometerConstraint are
	/// all read with the same game index, so one game's entries must sit at the same position in
	/// each array; Start needs entry 0 to exist.
	/// </summary>
	public Vector3[] gamePosition;
	public Vector3[] gameLookAtPosition;
	public float[] gameMainLightIntensity;
	/// <summary>
	/// A null entry turns off tilt panning for that game; otherwise the panning camera is kept
	/// inside the collider's bounds.
	/// </summary>
	public Collider[] gameAccelerometerConstraint;
	
	/// <summary>
	/// Helper transform that is tweened to each look-at point; the camera tween aims at it every
	/// tick, so the gaze glides instead of jumping.
	/// </summary>
	public Transform lookAt;

	/// <summary>
	/// State name compared by LateUpdate, the MoveTo guards, CameraFollower, NavigationGUIAvent and
	/// ZoomToBookshelf; the strings must match exactly.
	/// </summary>
	[HideInInspector]
	public string currentPosition;
	[HideInInspector]
	public Vector3 targetPosition;
	[HideInInspector]
	public Vector3 targetLookAtPosition;
	public GameObject mainLight;
	public float defaultMainLightIntensity = 0.38f;
	public string moveToAtStartup = "menu";
	public float defaultFieldOfView = 8.8f;
	
	public float targetFieldOfView;
	
	/// <summary>
	/// When true, LateUpdate only aims at lookAtFollow and skips tilt panning; every MoveTo method
	/// clears it.
	/// </summary>
	[HideInInspector]
	public bool follow;
	[HideInInspector]
	public Transform lookAtFollow;	
	
	/// <summary>
	/// Cleared when a move starts and set back by AtTargetPosition; tilt panning and
	/// MoveToZoomPosition both wait for it.
	/// </summary>
	bool isAtTargetPosition = true;
	
	int currentGameIndex;
	
	float speed = 7.0f;
	
	public delegate void CameraAction ();
	/// <summary>
	/// Raised before a zoom move, only once the move has been accepted; ZoomToBookshelf disables
	/// its tap collider on it.
	/// </summary>
	public static event CameraAction OnStartingZoomPosition;
	/// <summary>
	/// Raised at the start of every MoveToGamePosition call, before any state changes.
	/// </summary>
	public static event CameraAction OnStartingGamePosition;
	
	// Use this for initialization
	void Start () {
		// Starts from the default field of view, then glides to game 0 over one second.
		camera.fieldOfView = targetFieldOfView = defaultFieldOfView;
		
		MoveToGamePosition(0, 1.0f);
	}
	
	void LateUpdate()
	{
		// Follow mode takes precedence; the tilt branch also needs the camera to have finished its
		// move, so tilt never fights a running tween.
		if (follow)
		{
			transform.LookAt(lookAtFollow);			
		}
		else if(isAtTargetPosition && currentPosition == "game" && gameAccelerometerConstraint[currentGameIndex] != null)
		{
			
			Vector3 movement = Vector3.zero;

			// Tilt is negated so the view moves against it. Vectors longer than 1 are normalized,
			// so the camera moves at most speed (7) units a second in its local axes.
			movement.x = -Input.acceleration.x;
        	movement.y = -Input.acceleration.y;
				
			if (movement.sqrMagnitude > 1)
        			movement.Normalize();
			
			transform.Translate(movement * speed * Time.deltaTime);
			
			// If the step left the collider's bounds, ClosestPointOnBounds pulls the camera back
			// to the nearest point; with a bounds max x of 2, a camera at x 2.1 ends at x 2.
			if (!gameAccelerometerConstraint[currentGameIndex].bounds.Contains(transform.position))
			{
				transform.position = gameAccelerometerConstraint[currentGameIndex].ClosestPointOnBounds(transform.position);
			}
			
			// Re-aims after moving so the view stays on this game's look-at point.
			transform.LookAt(gameLookAtPosition[currentGameIndex]);
		}
	}
	
	void GameLoaded ()
	{
		MoveToMenuPosition(1.0f);
	}
	
	public void MoveToLoadPosition(float duration = 1.0f)
	{
		follow = false;
		isAtTargetPosition = false;
		
		currentPosition = "menu";

		targetLookAtPosition = menuLookAtPosition;
		targetPosition = loadPosition;
		targetFieldOfView = defaultFieldOfView;
		
		// Only tweens on the camera transform are cancelled, so an earlier move stops driving it;
		// lookAt and light tweens are started afresh.
		Go.killAllTweensWithTarget(transform);
		Go.to(lookAt, duration, new GoTweenConfig().position(targetLookAtPosition));
			// Runs in LateUpdate and calls AtTargetPosition when it finishes, which re-enables
			// tilt panning and zooming.
			Go.to(transform, duration, new GoTweenConfig()
			                 .addTweenProperty( new CameraPositionTweenProperty( targetPosition, lookAt ) )
			                 .setUpdateType(GoUpdateType.LateUpdate)
			                 .onComplete(AtTargetPosition));
		
		Go.to(mainLight.light, duration, new GoTweenConfig().floatProp("intensity", defaultMainLightIntensity));
	}
	
	public void MoveToMenuPosition(float duration = 1.0f)
	{
		follow = false;
		isAtTargetPosition = false;
		
		currentPosition = "menu";

		targetLookAtPosition = menuLookAtPosition;
		targetPosition = menuPosition;
		targetFieldOfView = defaultFieldOfView;
		
		Go.killAllTweensWithTarget(transform);
		Go.to(lookAt, duration, new GoTweenConfig().position(targetLookAtPosition));
			Go.to(transform, duration, new GoTweenConfig()
			                 .addTweenProperty( new CameraPositionTweenProperty( targetPosition, lookAt ) )
			                 .setUpdateType(GoUpdateType.LateUpdate)
			                 .onComplete(AtTargetPosition));
		
		Go.to(mainLight.light, duration, new GoTweenConfig().floatProp("intensity", defaultMainLightIntensity));
	}
	
	public void MoveToReadPosition(float duration = 2.0f)
	{
		// Repeated calls while already in the read state do nothing, so a running move is not
		// restarted.
		if (currentPosition == "read")
		{
			return;
		}
		
		isAtTargetPosition = false;
		follow = false;
		
		currentPosition = "read";

		targetLookAtPosition = readLookAtPosition;
		targetPosition = readPosition;
		targetFieldOfView = defaultFieldOfView;
		
		Go.killAllTweensWithTarget(transform);
		Go.to(lookAt, duration, new GoTweenConfig().position(targetLookAtPosition).setEaseType(GoEaseType.QuintOut));
			Go.to(transform, duration, new GoTweenConfig()
			                 .addTweenProperty( new CameraPositionTweenProperty( targetPosition, lookAt ) )
			                 .setUpdateType(GoUpdateType.LateUpdate)
				             .setEaseType(GoEaseType.QuintOut)
			                 .onComplete(AtTargetPosition));
		
		// The light fades over a fixed second whatever duration is passed.
		Go.to(mainLight.light, 1.0f, new GoTweenConfig().floatProp("intensity", defaultMainLightIntensity));
	}
	
	public void MoveToIndexPosition()
	{
		if (currentPosition == "index")
		{
			return;
		}
		
		isAtTargetPosition = false;
		follow = false;
		
		currentPosition = "index";

		// Uses the read position and look-at point under its own state name, with a fixed
		// two-second QuintOut move.
		targetLookAtPosition = readLookAtPosition;
		targetPosition = readPosition;
		targetFieldOfView = defaultFieldOfView;
		
		Go.killAllTweensWithTarget(transform);
		Go.to(lookAt, 2, new GoTweenConfig().position(targetLookAtPosition).setEaseType(GoEaseType.QuintOut));
		Go.to(transform, 2, new GoTweenConfig()
		      .addTweenProperty( new CameraPositionTweenProperty( targetPosition, lookAt ) )
		      .setUpdateType(GoUpdateType.LateUpdate)
		      .setEaseType(GoEaseType.QuintOut)
		      .onComplete(AtTargetPosition));
		
		Go.to(mainLight.light, 1.0f, new GoTweenConfig().floatProp("intensity", defaultMainLightIntensity));
	}
	
	public void MoveToGamePosition(int index, float duration = 1.0f)
	{	
		// Unlike the read and index moves this one has no same-state guard, so calling it again
		// restarts the move.
		if (OnStartingGamePosition != null)
		{
			OnStartingGamePosition();
		}
		
		isAtTargetPosition = false;
		follow = false;
		
		currentPosition = "game";
		
		currentGameIndex = index;

		// index must be valid for the three arrays read here; a bad index throws after the event
		// has fired and currentPosition and currentGameIndex have changed.
		targetLookAtPosition = gameLookAtPosition[index];
		targetPosition = gamePosition[index];
		targetFieldOfView = defaultFieldOfView;

		Go.killAllTweensWithTarget(transform);
		Go.to(lookAt, duration, new GoTweenConfig().position(targetLookAtPosition));
		Go.to(transform, duration, new GoTweenConfig()
			.addTweenProperty( new CameraPositionTweenProperty( targetPosition, lookAt ) )
			.setUpdateType(GoUpdateType.LateUpdate)
			.onComplete(AtTargetPosition));
		
		Go.to(mainLight.light, duration, new GoTweenConfig().floatProp("intensity", gameMainLightIntensity[index]));
	}
	
	public bool MoveToZoomPosition(Vector3 zoomPosition, Vector3 lookAtPosition, float fieldOfView, float duration = 1.0f)
	{
		// Refuses, returning false, while already zoomed or still moving; ZoomToBookshelf ignores
		// the result.
		if (currentPosition == "zoom" || !isAtTargetPosition)
		{
			return false;
		}
		
		if (OnStartingZoomPosition != null)
		{
			OnStartingZoomPosition();
		}
		
		isAtTargetPosition = false;
		follow = false;
		
		currentPosition = "zoom";
		
		targetPosition = zoomPosition;
		targetLookAtPosition = lookAtPosition;
		
		// A field of view of zero or less keeps the current target; the main light is left as it
		// is by this move.
		if(fieldOfView > 0)
		{
			targetFieldOfView = fieldOfView;
		}
		
		Go.killAllTweensWithTarget(transform);
		Go.to(lookAt, duration, new GoTweenConfig().position(targetLookAtPosition).setEaseType(GoEaseType.QuadOut));
		Go.to(transform, duration, new GoTweenConfig()
			  .addTweenProperty( new CameraPositionTweenProperty( targetPosition, lookAt ) )
			  .setUpdateType(GoUpdateType.LateUpdate)
			  .setEaseType(GoEaseType.QuadOut)
			  .onComplete(AtTargetPosition));
		return true;
	}
	
	void AtTargetPosition(AbstractGoTween tween)
	{
		isAtTargetPosition = true;
	}
	
	public bool IsAtTargetPosition()
	{
		return isAtTargetPosition;
	}
}

/// <summary>
/// Vector3 tween property that sets the target's position like a position tween, then turns it to
/// face a given transform, so the camera stays aimed while it travels.
/// </summary>
public class CameraPositionTweenProperty : AbstractVector3TweenProperty
{
	/// <summary>
	/// if true, the local position of the transform will be used
	/// </summary>
	protected bool _useLocalPosition;
	
	Transform _lookTarget;
	
	public bool useLocalPosition
	{
		get{ return _useLocalPosition; }
	}

	
	public CameraPositionTweenProperty( Vector3 endValue, Transform lookTarget, bool isRelative = false, bool useLocalPosition = false ) : base( endValue, isRelative )
	{
		_useLocalPosition = useLocalPosition;
		_lookTarget = lookTarget;
	}
	
	
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	
	/// <summary>
	/// Matches another CameraPositionTweenProperty that base considers equal, or any
	/// PositionPathTweenProperty, when the useLocalPosition flags agree.
	/// </summary>
	public override bool Equals( object obj )
	{
		if( base.Equals( obj ) )
			return _useLocalPosition == ( (CameraPositionTweenProperty) obj )._useLocalPosition;
		
		var positionPath = obj as PositionPathTweenProperty;
		if( positionPath != null )
			return _useLocalPosition == positionPath.useLocalPosition;
		
		return false;
	}
	
	
	#region AbstractTweenProperty

	public override void prepareForUse()
	{
		_target = _ownerTween.target as Transform;
		_endValue = _originalEndValue;
		
		// For a from tween the given value becomes the start and the current position the end;
		// with isRelative it is an offset, so a target at (2,0,0) with end value (0,1,0) starts at
		// (2,1,0) and ends at (2,0,0).
		if( _ownerTween.isFrom )
		{
			if( _useLocalPosition )
			{
				if( _isRelative )
					_startValue = _target.localPosition + _endValue;
				else
					_startValue = _endValue;
				
				_endValue = _target.localPosition;
			}
			else
			{
				if( _isRelative )
					_startValue = _target.position + _endValue;
				else
					_startValue = _endValue;
				
				_endValue = _target.position;
			}
		}
		else
		{
			if( _useLocalPosition )
				_startValue = _target.localPosition;
			else
				_startValue = _target.position;
		}
		
		base.prepareForUse();
	}

	
	public override void tick( float totalElapsedTime )
	{
		// Eases the elapsed time into a progress factor, which moves the position from _startValue
		// along _diffValue.
		var easedTime = _easeFunction( totalElapsedTime, 0, 1, _ownerTween.duration );
		var easedVec = GoTweenUtils.unclampedVector3Lerp( _startValue, _diffValue, easedTime );
		
		if( _useLocalPosition )
			_target.localPosition = easedVec;
		else
			_target.position = easedVec;
		
		// Aims after every position update, using world up so the camera has no roll while it
		// faces _lookTarget.
		_target.LookAt(_lookTarget, Vector3.up);
	}
	
	#endregion	
}

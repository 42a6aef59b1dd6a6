/*
 * Runs one piece of a seven-piece assembly sequence. When the previous piece lands, or for piece 1
 * when the race track gift opens, the piece slides along its chosen axis to minPosition and
 * becomes touchable. The player then pans it toward maxPosition or taps it, after which it tweens
 * to its parent's origin and raises its own in-place event, which the next piece listens for.
 * Subscriptions are made in OnEnable and removed in OnDisable using the same pieceNumber mapping.
 */
using UnityEngine;
using TouchScript.Gestures.Simple;
using TouchScript.Gestures;

public class RaceTrackController : MonoBehaviour {

	public delegate void RaceTrackAction();
	
	/// <summary>
	/// These events are static, so every instance shares them; piece N subscribes to event N-1, and
	/// a pieceNumber outside 1 to 7 never subscribes to any of them.
	/// </summary>
	public static event RaceTrackAction onPiece1InPlace;
	public static event RaceTrackAction onPiece2InPlace;
	public static event RaceTrackAction onPiece3InPlace;
	public static event RaceTrackAction onPiece4InPlace;
	public static event RaceTrackAction onPiece5InPlace;
	public static event RaceTrackAction onPiece6InPlace;
	public static event RaceTrackAction onPiece7InPlace;
	
	public int pieceNumber;
	public float minPosition;
	public float maxPosition;
	public MegaAxis axis;
	private Vector3 targetPosition;
	
	/// <summary>
	/// Pan and tap input is ignored until the piece has slid out, and again once it heads to its place.
	/// </summary>
	private bool canBeTouched = false;
	
	
	void OnEnable () 
	{
		if(GetComponent<SimplePanGesture>() != null) {GetComponent<SimplePanGesture>().StateChanged += onStateChanged;}
		if(GetComponent<TapGesture>() != null) {GetComponent<TapGesture>().Tapped += onTap;}
		
		if(pieceNumber == 1) {GiftOpener.OnRaceTrackGiftOpened += MoveToMinPosition;}
		else if(pieceNumber == 2) {onPiece1InPlace += MoveToMinPosition;}
		else if(pieceNumber == 3) {onPiece2InPlace += MoveToMinPosition;}
		else if(pieceNumber == 4) {onPiece3InPlace += MoveToMinPosition;}
		else if(pieceNumber == 5) {onPiece4InPlace += MoveToMinPosition;}
		else if(pieceNumber == 6) {onPiece5InPlace += MoveToMinPosition;}
		else if(pieceNumber == 7) {onPiece6InPlace += MoveToMinPosition;}
	}
	
	void OnDisable()
	{
		if(GetComponent<SimplePanGesture>() != null) {GetComponent<SimplePanGesture>().StateChanged -= onStateChanged;}
		if(GetComponent<TapGesture>() != null) {GetComponent<TapGesture>().Tapped -= onTap;}
		
		if(pieceNumber == 1) {GiftOpener.OnRaceTrackGiftOpened -= MoveToMinPosition;}
		else if(pieceNumber == 2) {onPiece1InPlace -= MoveToMinPosition;}
		else if(pieceNumber == 3) {onPiece2InPlace -= MoveToMinPosition;}
		else if(pieceNumber == 4) {onPiece3InPlace -= MoveToMinPosition;}
		else if(pieceNumber == 5) {onPiece4InPlace -= MoveToMinPosition;}
		else if(pieceNumber == 6) {onPiece5InPlace -= MoveToMinPosition;}
		else if(pieceNumber == 7) {onPiece6InPlace -= MoveToMinPosition;}
	}
	
	void MoveToMinPosition()
	{
		canBeTouched = true;
			
		// Only the component named by axis is replaced by minPosition; the other two keep their
		// current local values.
		Go.to(transform, .5f, new GoTweenConfig().localPosition(new Vector3(axis == MegaAxis.X ? minPosition : transform.localPosition.x, axis == MegaAxis.Y ? minPosition : transform.localPosition.y, axis == MegaAxis.Z ? minPosition : transform.localPosition.z), false));
	}
	
	void onStateChanged(object sender, GestureStateChangeEventArgs gestureStateChangeEventArgs) 
	{
		
		if(canBeTouched)
		{
			switch (gestureStateChangeEventArgs.State) 
			{
			case Gesture.GestureState.Began:
				targetPosition = transform.localPosition;
				break;
			case Gesture.GestureState.Changed:
				SimplePanGesture gesture = (SimplePanGesture)sender;
				// The world pan delta is turned into a local direction and scaled by localScale.z,
				// accumulating into targetPosition from where the drag began.
				targetPosition += (transform.InverseTransformDirection(gesture.WorldDeltaPosition) * transform.localScale.z);
				Vector3 clampedPosition = new Vector3(axis == MegaAxis.X ? Mathf.Min(Mathf.Max(targetPosition.x, minPosition), maxPosition) : transform.localPosition.x
							, axis == MegaAxis.Y ? Mathf.Min(Mathf.Max(targetPosition.y, minPosition), maxPosition) : transform.localPosition.y
							, axis == MegaAxis.Z ? Mathf.Min(Mathf.Max(targetPosition.z, minPosition), maxPosition) : transform.localPosition.z);
				transform.localPosition = clampedPosition;
				
				// Reaching the upper bound ends the drag early; for example, with min 0, max 2 and
				// a target x of 2.5, the clamp gives 2, which equals maxPosition and sends the
				// piece home.
				if((axis == MegaAxis.X && transform.localPosition.x == maxPosition) || (axis == MegaAxis.Y && transform.localPosition.y == maxPosition) || (axis == MegaAxis.Z && transform.localPosition.z == maxPosition))
				{
					GoToTargetPosition();
				}
				break;
			case Gesture.GestureState.Ended:
				GoToTargetPosition();
				break;
			}
		}
	}
	
	void onTap(object sender, System.EventArgs e)
	{
		if(canBeTouched) {GoToTargetPosition();}
	}
	
	void GoToTargetPosition()
	{
		
			
		transform.localScale = Vector3.one;
		// Scale is reset first, then position and rotation tween to zero over one second; touch
		// handling and the collider are both turned off once the move starts.
		Go.to(transform, 1, new GoTweenConfig().localPosition(Vector3.zero, false).localRotation(Quaternion.Euler(Vector3.zero), false).onComplete(GoToTargetPositionCompleted));
		
		canBeTouched = false;
		collider.enabled = false;
	}
	
	void GoToTargetPositionCompleted(AbstractGoTween tween)
	{
		// Fires only the event matching this piece's number, and only if it has subscribers, which
		// starts the next piece's slide-out.
		if(pieceNumber == 1 && onPiece1InPlace != null) {onPiece1InPlace.Invoke();}
		else if(pieceNumber == 2 && onPiece2InPlace != null) {onPiece2InPlace.Invoke();}
		else if(pieceNumber == 3 && onPiece3InPlace != null) {onPiece3InPlace.Invoke();}
		else if(pieceNumber == 4 && onPiece4InPlace != null) {onPiece4InPlace.Invoke();}
		else if(pieceNumber == 5 && onPiece5InPlace != null) {onPiece5InPlace.Invoke();}
		else if(pieceNumber == 6 && onPiece6InPlace != null) {onPiece6InPlace.Invoke();}
		else if(pieceNumber == 7 && onPiece7InPlace != null) {onPiece7InPlace.Invoke();}
	}
}

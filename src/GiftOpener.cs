/*
 * Opens a gift on its first accepted tap. It is raised, pauses, then moves by rockerMovement and
 * drops under physics. Finally it raises the static event that matches giftNumber.
 */
using TouchScript.Gestures;
using System;
using UnityEngine;

public class GiftOpener : MonoBehaviour {

	public delegate void GiftAction ();
	public static event GiftAction OnFlyingFairyGiftOpened;
	public static event GiftAction OnRemoteControlledCarGiftOpened;
	public static event GiftAction OnRaceTrackGiftOpened;
	
	public Vector3 raiseMovement;
	public Vector3 rockerMovement;
	
	public int giftNumber;
	
	[HideInInspector]
	public bool canBeTouched = true;
	
	void OnEnable ()
	{
		if(GetComponent<TapGesture>() != null)
		{
			GetComponent<TapGesture>().Tapped += onTap;
		}
	}

	void OnDisable ()
	{
		if(GetComponent<TapGesture>() != null)
		{
			GetComponent<TapGesture>().Tapped -= onTap;
		}
	}

	void onTap (object sender, EventArgs e)
	{	
		if (canBeTouched)
		{
			OpenGift();
		}
	}
	
	void OpenGift()
	{
		// Nothing in this class sets it back to true, so a gift opens once unless other code
		// resets it.
		canBeTouched = false;
		
		// Both moves are relative to the current local position and last one second each.
		GoTween raiseTween = new GoTween(transform, 1, new GoTweenConfig().localPosition(raiseMovement, true));
		GoTween rockTween = new GoTween(transform, 1, new GoTweenConfig().localPosition(rockerMovement, true));
		
	    GoTweenChain openTweenChain = new GoTweenChain();
		
		openTweenChain.append(raiseTween)
		.appendDelay(0.5f)
		.append(rockTween);
		
		openTweenChain.setOnCompleteHandler(onCompleteTween);
		openTweenChain.play();
	}
	
	void onCompleteTween(AbstractGoTween tween)
	{
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
		
		// Each event fires only when it has subscribers; a giftNumber outside 1 to 3 raises none.
		if (giftNumber == 1 && OnFlyingFairyGiftOpened != null) 
		{
			OnFlyingFairyGiftOpened();	
		}
		else if (giftNumber == 2 && OnRemoteControlledCarGiftOpened != null) 
		{
			OnRemoteControlledCarGiftOpened();
		}
		else if (giftNumber == 3 && OnRaceTrackGiftOpened != null)
		{
			OnRaceTrackGiftOpened();
		}
	}
}

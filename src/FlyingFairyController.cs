/*
 * Flies an object out of its gift: half a second after Start, and again on each allowed tap, it
 * rises to topPosition while spinning. It then falls under physics and lands when it touches a
 * collider whose name starts with "page_floor", after which it can be tapped again. During flight
 * the camera follows it if zoomed, and the animator's shouldFly flag, a magic effect and the audio
 * are on.
 */
using TouchScript.Gestures;

using UnityEngine;

using System;

public class FlyingFairyController : MonoBehaviour {

	public delegate void FlyingFairyAction ();
	public static event FlyingFairyAction OnFlyingFairyTapped;
	
	public Vector3 topPosition;
	
	bool isExitedFromGift = false;
	
	CameraFollower cameraFollower;
	
	Animator anim;
	
	bool canBeTouched;
	
	public GameObject magicalEffectGameObject;
	
	void Awake()
	{
		anim = GetComponent<Animator>();
		cameraFollower = GetComponent<CameraFollower>();
	}
	
	void Start()
	{
		Invoke("StartFlying", 0.5f);
	}
	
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
			StartFlying();
			
			if (OnFlyingFairyTapped != null)
			{
				OnFlyingFairyTapped();
			}
		}
	}
	
	void onTopPosition(AbstractGoTween tween)
	{
		isExitedFromGift = true;
		StartGoingDown();
	}
	
	void StartFlying()
	{	
		// Taps are ignored from takeoff until landing.
		canBeTouched = false;
		cameraFollower.StartFollowing();

		// Three-second rise to topPosition with five relative turns (1800 degrees) about the up
		// axis, started after a 0.8 s delay.
		GoTween firstPhase = new GoTween(transform, 3, new GoTweenConfig()
		                                 .localPosition(topPosition)
			                             .rotation(Vector3.up * 360 * 5, true));
		
		GoTweenChain flyTweenChain = new GoTweenChain();
		
		flyTweenChain.appendDelay(0.8f)
		.append(firstPhase);
		
		flyTweenChain.setOnCompleteHandler(onTopPosition);
		flyTweenChain.play();

		
		anim.SetBool(Game09Controller.shouldFlyBool, true);
		
		// Kinematic so gravity and collisions don't fight the tween; StartGoingDown turns physics
		// back on.
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		
		magicalEffectGameObject.SetActive(true);
		
		if (!audio.isPlaying)
		{
			audio.Play();
		}
	}
	
	void StartGoingDown ()
	{
		Go.to(transform, 1.5f, new GoTweenConfig()
		                                 .rotation(Vector3.up * 360 * 2, true));
		
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Floor contact counts only once the object has reached the top, so touching the floor
		// during the first rise does not end the flight.
		if (isExitedFromGift && other.name.StartsWith("page_floor"))
		{
			StopFlying();
		}
	}
	
	void StopFlying()
	{
		anim.SetBool(Game09Controller.shouldFlyBool, false);
		Go.killAllTweensWithTarget(transform);	
		
		magicalEffectGameObject.SetActive(false);	
		
		if (audio.isPlaying)
		{
			audio.Stop();
		}
		
		cameraFollower.StopFollowing();
		
		canBeTouched = true;
	}
}

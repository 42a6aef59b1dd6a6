/*
 * Lets a zoomed object make the main camera keep aiming at lookAtZoom until StopFollowing is
 * called.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour {
	CameraController cameraController;
	
	public Transform zoomPosition;
	public Transform lookAtZoom;
	public float fieldOfView = 8.8f;
	
	string initialPositionName;
	
	void Start()
	{
		cameraController = GameObject.FindWithTag("MainCamera").GetComponent<CameraController>();
	}
	
	public void StartFollowing()
	{
		// Following starts only while the camera is zoomed; in any other state the call does
		// nothing.
		if(cameraController.currentPosition == "zoom")
		{
			cameraController.follow = true;
			cameraController.lookAtFollow = lookAtZoom;
		}
	}
	
	public void StopFollowing()
	{
		cameraController.follow = false;
	}
}

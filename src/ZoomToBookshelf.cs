/*
 * Zooms the main camera to this object's zoomPosition and lookAtZoom points when tapped, unless
 * the camera is already zoomed. Through CameraController's static events, every instance turns its
 * collider off when a zoom starts and back on when a game move starts, so no instance takes taps
 * while zoomed.
 */
using UnityEngine;
using TouchScript.Gestures;

public class ZoomToBookshelf : MonoBehaviour {
	
	public int gamePosition;
	
	CameraController cameraController;
	
	public GameObject zoomPosition;
	public GameObject lookAtZoom;
	public float fieldOfView = 8.8f;
	
	void OnEnable () {
		if(GetComponent<TapGesture>() != null)
		{
			GetComponent<TapGesture>().Tapped += onTap;
		}
		
		CameraController.OnStartingGamePosition += HandleOnStartingGamePosition;
		CameraController.OnStartingZoomPosition += HandleOnStartingZoomPosition;
	}	
	
	void OnDisable () {
		if(GetComponent<TapGesture>() != null)
		{
			GetComponent<TapGesture>().Tapped -= onTap;
		}
		
		CameraController.OnStartingGamePosition -= HandleOnStartingGamePosition;
		CameraController.OnStartingZoomPosition -= HandleOnStartingZoomPosition;
	}
	
	void HandleOnStartingGamePosition ()
	{
		collider.enabled = true;
	}
	
	void HandleOnStartingZoomPosition ()
	{
		collider.enabled = false;
	}
	
	void Start()
	{
		cameraController = GameObject.FindWithTag("MainCamera").GetComponent<CameraController>();
	}
	
	void onTap (object sender, System.EventArgs e)
	{
		if (cameraController.currentPosition != "zoom")
		{
			// MoveToZoomPosition can still refuse while the camera is moving, and the refusal is
			// ignored here.
			cameraController.MoveToZoomPosition(zoomPosition.transform.position, lookAtZoom.transform.position, fieldOfView);
		}
	}	
}

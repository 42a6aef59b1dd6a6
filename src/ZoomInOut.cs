/*
 * Toggles the main camera between a zoomed view and a game position on each tap, using the
 * CameraController found through the MainCamera tag at Start.
 */
using UnityEngine;
using TouchScript.Gestures;

public class ZoomInOut : MonoBehaviour {

	private CameraController cameraController;
	public GameObject zoomPosition;
	public GameObject lookAtZoom;
	public float fieldOfView = 8.8f;
	public int gamePosition;
	
	void OnEnable () 
	{
		if(GetComponent<TapGesture>() != null) {GetComponent<TapGesture>().Tapped += onTap;}
	}
	
	void OnDisable()
	{
		if(GetComponent<TapGesture>() != null) {GetComponent<TapGesture>().Tapped -= onTap;}
	}
	
	void Start () 
	{
		cameraController = GameObject.FindWithTag("MainCamera").GetComponent<CameraController>();	
	}
	
	void onTap(object sender, System.EventArgs e)
	{
		// Any position name other than zoom counts as not zoomed, so the tap zooms in; otherwise
		// the camera returns to gamePosition over one second.
		if(cameraController.currentPosition != "zoom")
		{
			cameraController.MoveToZoomPosition(zoomPosition.transform.position, lookAtZoom.transform.position, fieldOfView, 1);
		}
		else
		{
			cameraController.MoveToGamePosition(gamePosition, 1.0f);
		}
	}
}

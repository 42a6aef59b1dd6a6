/*
 * Drives the camera controller on the freshly built scene by running simulated time with Host.Run
 * and Host.Frame, sending messages, tapping objects and setting the device tilt. It then checks
 * the shot name, camera position, facing, field of view and main light intensity. Most shot moves
 * finish within 1.1 seconds, and the read and index shots within 2.1.
 */
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest
{
	[Fact]
	public void StartupMovesToGameShotZeroInOneSecond()
	{
		// Half a second in, the opening move is still running; the run to 1.1 s lets it arrive at
		// game shot 0.
		Host.Run(0.5f);
		Assert.Equal(8.8f, Find("camera").GetComponent<Camera>().fieldOfView);
		Assert.False(Controller.IsAtTargetPosition());
		Host.Run(0.6f);
		Assert.Equal("game", Controller.currentPosition);
		Near(Controller.gamePosition[0], CameraTransform.position);
		// Each shot sets its own main light intensity, so arrival is also checked through the
		// light.
		Assert.Equal(0.6f, Find("main_light").light.intensity, 3);
	}

	[Fact]
	public void MessagesMoveToNamedShotsFacingTheLookAtPoint()
	{
		Host.Run(1.1f);
		// The GameLoaded message turns the camera to the menu shot rather than a game shot.
		Find("camera").SendMessage("GameLoaded");
		Host.Run(1.1f);
		Assert.Equal("menu", Controller.currentPosition);
		Near(Controller.menuPosition, CameraTransform.position);
		Faces(Controller.menuLookAtPosition);
		Assert.Equal(0.38f, Find("main_light").light.intensity, 3);

		// The shot index is sent as a string; MonoBehaviour.Send converts it to the method's
		// parameter type with the invariant culture.
		Find("camera").SendMessage("MoveToGamePosition", "1");
		Host.Run(1.1f);
		Near(Controller.gamePosition[1], CameraTransform.position);
		Faces(Controller.gameLookAtPosition[1]);
		Assert.Equal(0.9f, Find("main_light").light.intensity, 3);
	}

	[Fact]
	public void ReadIndexAndLoadShots()
	{
		Host.Run(1.1f);
		Controller.MoveToReadPosition();
		Host.Run(2.1f);
		Assert.Equal("read", Controller.currentPosition);
		Near(Controller.readPosition, CameraTransform.position);
		// Asking again for the shot the camera already holds leaves it at target, while a new shot
		// clears that at once.
		Controller.MoveToReadPosition();
		Assert.True(Controller.IsAtTargetPosition());

		Controller.MoveToIndexPosition();
		Assert.False(Controller.IsAtTargetPosition());
		Host.Run(2.1f);
		Assert.Equal("index", Controller.currentPosition);

		// The load shot ends with the current position named "menu", though the camera stands at
		// loadPosition.
		Controller.MoveToLoadPosition();
		Host.Run(1.1f);
		Assert.Equal("menu", Controller.currentPosition);
		Near(Controller.loadPosition, CameraTransform.position);
	}

	[Fact]
	public void ZoomIsRefusedWhileMovingOrZoomed()
	{
		int starts = 0;
		// The zoom event is static, so the handler is removed in finally or it would count zooms
		// in later tests.
		CameraController.CameraAction counter = () => starts++;
		CameraController.OnStartingZoomPosition += counter;
		try
		{
			Host.Run(0.5f);
			// At 0.5 s the startup move is still under way, so the zoom is refused; at 1.1 s it is
			// accepted, and a second zoom while zoomed is refused.
			Assert.False(Controller.MoveToZoomPosition(Vector3.one, Vector3.zero, 5));
			Host.Run(0.6f);
			Assert.True(Controller.MoveToZoomPosition(Vector3.one, Vector3.zero, 5));
			Host.Run(1.1f);
			Assert.False(Controller.MoveToZoomPosition(Vector3.zero, Vector3.one, 5));
			Assert.Equal(1, starts);
			Near(Vector3.one, CameraTransform.position);
			Assert.Equal(5, Controller.targetFieldOfView);
		}
		finally
		{
			CameraController.OnStartingZoomPosition -= counter;
		}
	}

	[Fact]
	public void TiltMovesAgainstItWithinTheShotsCollider()
	{
		Host.Run(1.1f);
		// A tilt to +x moves the camera toward -x, and after 0.6 s more it is held at the minimum
		// x of the shot's bounds box.
		Input.acceleration = new Vector3(1, 0, 0);
		Host.Frame();
		Assert.Equal(-7 / 30f, CameraTransform.position.x, 3);
		Host.Run(0.6f);
		var bounds = Find("camera_bounds").GetComponent<Collider>().bounds;
		Assert.Equal(bounds.min.x, CameraTransform.position.x, 3);
		Assert.True(bounds.Contains(CameraTransform.position));
		Faces(Controller.gameLookAtPosition[0]);

		// Tilt does not stop a later move from reaching its game shot exactly.
		Controller.MoveToGamePosition(1);
		Host.Run(1.2f);
		Near(Controller.gamePosition[1], CameraTransform.position);
	}

	[Fact]
	public void ShelfTapZoomsAndItsColliderIsOffUntilAGameShot()
	{
		Host.Run(1.1f);
		// The tap disables the shelf collider at once; it comes back only when a game shot is
		// chosen.
		Tap("shelf");
		Assert.False(Find("shelf").GetComponent<Collider>().enabled);
		Host.Run(1.1f);
		Assert.Equal("zoom", Controller.currentPosition);
		Near(Find("shelf_zoom").transform.position, CameraTransform.position);
		Faces(Find("shelf_look").transform.position);
		Controller.MoveToGamePosition(0);
		Assert.True(Find("shelf").GetComponent<Collider>().enabled);
	}

	[Fact]
	public void ZoomInOutTogglesBetweenZoomAndItsGameShot()
	{
		Host.Run(1.1f);
		Tap("book");
		Host.Run(1.1f);
		Near(Find("book_zoom").transform.position, CameraTransform.position);
		// A second tap on the zoomed book goes back out to that book's game shot, number 1.
		Tap("book");
		Host.Run(1.1f);
		Assert.Equal("game", Controller.currentPosition);
		Near(Controller.gamePosition[1], CameraTransform.position);
	}

	[Fact]
	public void FollowingWorksOnlyWhileZoomed()
	{
		Host.Run(1.1f);
		Find("fairy").SetActive(true);
		Host.Frame();
		var follower = Find("fairy").GetComponent<CameraFollower>();
		// Before any zoom the follow request is ignored; after the shelf zoom it takes effect, and
		// after 0.5 s the camera faces the fairy.
		follower.StartFollowing();
		Assert.False(Controller.follow);
		Tap("shelf");
		Host.Run(1.1f);
		follower.StartFollowing();
		Assert.True(Controller.follow);
		Host.Run(0.5f);
		Faces(Find("fairy").transform.position);
		follower.StopFollowing();
		Assert.False(Controller.follow);
	}
}

/*
 * Scene tests that tap and drag objects, advance simulated time with Host.Run, and check where the
 * gifts, the fairy and the race track pieces end up and what they switch on.
 */
using UnityEngine;
using Xunit;

public class GiftTests : SceneTest
{
	[Fact]
	public void GiftRisesRocksThenFallsAndShowsItsEffectOnce()
	{
		var start = Find("gift2").transform.position;
		Tap("gift2");
		// The second tap comes while gift2 is still one unit up, and it leaves the gift there.
		Host.Run(1.5f);
		Tap("gift2");
		Near(start + new Vector3(0, 1, 0), Find("gift2").transform.position);
		Host.Run(1.1f);
		// At 2.6 s the gift is no longer kinematic, so it has dropped below its raised height,
		// ending 0.3 forward in z.
		Assert.False(Find("gift2").GetComponent<Rigidbody>().isKinematic);
		Assert.True(Find("gift2_effect").activeSelf);
		Assert.False(Find("gift3_effect").activeSelf);
		Assert.True(Find("gift2").transform.position.y < start.y + 1);
		Assert.Equal(start.z + 0.3f, Find("gift2").transform.position.z, 3);
	}

	[Fact]
	public void FairyFliesFromItsGiftLandsOnTheFloorAndFliesAgainOnATap()
	{
		int taps = 0;
		FlyingFairyController.FlyingFairyAction counter = () => taps++;
		// The event is static, so the counter is removed in finally to keep it from counting in
		// other tests.
		FlyingFairyController.OnFlyingFairyTapped += counter;
		try
		{
			var fairy = Find("fairy");
			var flies = Game09Controller.shouldFlyBool;
			Tap("gift1");
			Host.Run(2.6f);
			Assert.True(fairy.activeSelf);
			Host.Run(0.6f);
			Assert.True(fairy.GetComponent<Animator>().GetBool(flies) && fairy.GetComponent<AudioSource>().isPlaying && Find("fairy_magic").activeSelf);
			Host.Run(3.8f);
			Near(fairy.GetComponent<FlyingFairyController>().topPosition, fairy.transform.position, 0.2f);
			Tap("fairy");
			// A tap while the fairy is still flying is not counted. Only the tap after it has
			// landed fires the event and sets it flying again.
			Assert.Equal(0, taps);
			Host.Run(1.2f);
			Assert.False(fairy.GetComponent<Animator>().GetBool(flies) || fairy.GetComponent<AudioSource>().isPlaying || Find("fairy_magic").activeSelf);
			Tap("fairy");
			Assert.Equal(1, taps);
			Assert.True(fairy.GetComponent<Animator>().GetBool(flies) && fairy.GetComponent<Rigidbody>().isKinematic);
		}
		finally
		{
			FlyingFairyController.OnFlyingFairyTapped -= counter;
		}
	}

	[Fact]
	public void RaceTrackPiecesSlideOutAndGoHomeOneAfterAnother()
	{
		var piece = Find("piece1").transform;
		Drag("piece1", new Vector3(0, 0, 1));
		Tap("piece1");
		Host.Run(1.1f);
		Assert.Equal(-4, piece.localPosition.z, 3);
		Assert.True(piece.collider.enabled);
		Tap("gift3");
		Host.Run(3.1f);
		Assert.Equal(-2, piece.localPosition.z, 3);
		Drag("piece1", new Vector3(0, 0, 2));
		// Dragging by 2 from z -2 moves the piece only to -1.
		Assert.Equal(-1, piece.localPosition.z, 3);
		Host.Run(1.1f);
		Near(Vector3.zero, piece.localPosition);
		Near(Vector3.zero, piece.localRotation.eulerAngles);
		Near(Vector3.one, piece.localScale);
		Assert.False(piece.collider.enabled);
		Host.Run(0.6f);
		// Piece2 slides out 0.6 s after piece1 is home.
		Assert.Equal(-2, Find("piece2").transform.localPosition.z, 3);
	}

	[Fact]
	public void DragIsClampedAndReachingMaxOrATapSendsThePieceHome()
	{
		Tap("gift3");
		Host.Run(3.1f);
		// A drag past the slid-out spot is clamped at z -2. A drag of 20 on piece2 stops at 2, and
		// it is home within 1.7 s.
		Drag("piece1", new Vector3(0, 0, -9));
		Assert.Equal(-2, Find("piece1").transform.localPosition.z, 3);
		Host.Run(1.1f);
		Host.Run(0.6f);
		Drag("piece2", new Vector3(0, 0, 20));
		Assert.Equal(2, Find("piece2").transform.localPosition.z, 3);
		Host.Run(1.7f);
		Assert.Equal(0, Find("piece2").transform.localPosition.z, 3);
		// A tap alone also sends piece3 home, after which piece4 slides out to -2.
		Tap("piece3");
		Host.Run(1.6f);
		Assert.Equal(0, Find("piece3").transform.localPosition.z, 3);
		Assert.Equal(-2, Find("piece4").transform.localPosition.z, 3);
	}
}

/*
 * Builds the demo scene in code by handing Make to Host.Load, which runs it and then sends Awake
 * and OnEnable to the components of each object that is active. Make puts together the camera rig
 * and its GUI, two zoom targets, an inactive fairy, three gifts, seven draggable track pieces, a
 * 24-box calendar, a tree with garlands and a spline shape. It uses three helpers: Add places an
 * object, Tappable also makes it touchable, and Skin makes an icon skin. Several objects start
 * inactive so that their scripts wait until something switches them on.
 */
using UnityEngine;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;

/// <summary>
/// The scene, built in code as a scene load would: every object made with its fields set, then all activated together.
/// </summary>
public static class ChristmasScene
{
	public static void Build()
	{
		// Host.Load calls Make with its loading flag set. Awake and OnEnable are sent only after
		// Make returns, so every field set in Make is already in place when a script wakes.
		Host.Load(Make);
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent. With no
	/// parent it is a world position.
	/// </summary>
	static GameObject Add(string name, Vector3 localPosition, Transform parent = null, bool active = true)
	{
		var o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = localPosition;
		o.SetActive(active);
		return o;
	}

	/// <summary>
	/// Gesture.Touch reaches the TapGesture only while the object is active and this Collider is
	/// enabled.
	/// </summary>
	static GameObject Tappable(string name, Vector3 localPosition, Transform parent = null, bool active = true)
	{
		var o = Add(name, localPosition, parent, active);
		o.AddComponent<Collider>();
		o.AddComponent<TapGesture>();
		return o;
	}

	/// <summary>
	/// GUI.Button writes the normal background's name into GUI.drawn, so the host sees this icon
	/// name in place of art.
	/// </summary>
	static GUISkin Skin(string icon)
	{
		var skin = new GUISkin();
		skin.button.normal.background = new Texture2D { name = icon };
		return skin;
	}

	static void Make()
	{
		var look = Add("camera_look", Vector3.zero);
		var mainLight = Add("main_light", new Vector3(0, 10, 0));
		mainLight.AddComponent<Light>().intensity = 0.38f;
		// This box is centred on gamePosition[0] and is passed as that entry's accelerometer
		// constraint. The second entry has none.
		var bounds = Add("camera_bounds", new Vector3(0, 6, -20)).AddComponent<Collider>();
		bounds.size = new Vector3(8, 4, 2);

		var camera = Add("camera", new Vector3(0, 12, -45));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		var controller = camera.AddComponent<CameraController>();
		controller.loadPosition = new Vector3(0, 12, -45);
		controller.menuPosition = new Vector3(0, 8, -30);
		controller.menuLookAtPosition = new Vector3(0, 2, 0);
		controller.readPosition = new Vector3(0, 4, -12);
		controller.readLookAtPosition = new Vector3(0, 3, 8);
		// These four arrays each hold two entries and are read side by side, entry 0 with entry 0.
		controller.gamePosition = new[] { new Vector3(0, 6, -20), new Vector3(8, 6, -20) };
		controller.gameLookAtPosition = new[] { new Vector3(0, 1, 2), new Vector3(6, 1, 6) };
		controller.gameMainLightIntensity = new[] { 0.6f, 0.9f };
		controller.gameAccelerometerConstraint = new[] { bounds, null };
		controller.lookAt = look.transform;
		controller.mainLight = mainLight;
		var gui = camera.AddComponent<NavigationGUIAvent>();
		gui.backIconSkin = Skin("back");
		gui.theChristmasSpiritIconSkin = Skin("store");
		gui.quitMenuSkin = new GUISkin();
		gui.exitIcon = new Texture2D { name = "exit" };
		gui.keepPlayingIcon = new Texture2D { name = "keep_playing" };

		var shelf = Tappable("shelf", new Vector3(-3, 1, 0)).AddComponent<ZoomToBookshelf>();
		shelf.zoomPosition = Add("shelf_zoom", new Vector3(-3, 2, -6));
		shelf.lookAtZoom = Add("shelf_look", new Vector3(-3, 1.5f, 0));
		var book = Tappable("book", new Vector3(3, 1, 0)).AddComponent<ZoomInOut>();
		book.zoomPosition = Add("book_zoom", new Vector3(3, 2, -6));
		book.lookAtZoom = Add("book_look", new Vector3(3, 1.5f, 0));
		book.gamePosition = 1;

		// Host's physics pass sends OnTriggerEnter only between a trigger and a non-trigger
		// collider whose object carries a Rigidbody. The fairy and the gifts have both.
		var floor = Add("page_floor", new Vector3(0, -100, 0)).AddComponent<Collider>();
		floor.isTrigger = true;
		floor.size = new Vector3(40, 200, 40);
		// Because the fairy starts inactive, Host.Load sends its scripts no Awake or OnEnable, and
		// touches pass it by.
		var fairy = Tappable("fairy", new Vector3(-1, 0.6f, 2), null, false);
		fairy.GetComponent<Collider>().size = Vector3.one * 0.3f;
		var flying = fairy.AddComponent<FlyingFairyController>();
		flying.topPosition = new Vector3(-1, 4, 2);
		flying.magicalEffectGameObject = Add("fairy_magic", Vector3.zero, fairy.transform, false);
		fairy.AddComponent<CameraFollower>().lookAtZoom = fairy.transform;
		fairy.AddComponent<Animator>();
		// A kinematic body is skipped by Host's gravity step, so the fairy stays where it is
		// placed.
		fairy.AddComponent<Rigidbody>().isKinematic = true;
		fairy.AddComponent<AudioSource>();

		for (int n = 1; n <= 3; n++)
		{
			// The gifts sit at x = n - 2, that is -1, 0 and 1. Gift 1 shares the fairy's spot, and
			// its magic effect is the fairy itself.
			var gift = Tappable("gift" + n, new Vector3(n - 2, 0.6f, 2));
			var opener = gift.AddComponent<GiftOpener>();
			opener.giftNumber = n;
			opener.raiseMovement = new Vector3(0, 1, 0);
			opener.rockerMovement = new Vector3(0, 0, 0.3f);
			var body = gift.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			var effect = gift.AddComponent<GiftMagicEffect>();
			effect.giftNumber = n;
			effect.magicEffectGameObject = n == 1 ? fairy : Add("gift" + n + "_effect", new Vector3(n - 2, 2, 2), null, false);
		}

		for (int n = 1; n <= 7; n++)
		{
			// Each piece hangs 4 units in front of its own slot. The slots run along x = 2n - 8,
			// from -6 to 6 in steps of 2, so piece 1 lands at world (-6, 0, 2).
			var piece = Tappable("piece" + n, new Vector3(0, 0, -4), Add("slot" + n, new Vector3(n * 2 - 8, 0, 6)).transform);
			piece.transform.localRotation = Quaternion.Euler(0, 0, 20);
			piece.transform.localScale = Vector3.one * 0.5f;
			piece.AddComponent<SimplePanGesture>();
			var track = piece.AddComponent<RaceTrackController>();
			track.pieceNumber = n;
			track.axis = MegaAxis.Z;
			track.minPosition = -2;
			track.maxPosition = 2;
		}

		var calendar = Add("advent_calendar", new Vector3(0, 3, 8)).transform;
		for (int n = 1; n <= 24; n++)
		{
			// The boxes form six columns and four rows, 1.2 apart. For n = 8: column 7 % 6 = 1 and
			// row 7 / 6 = 1, which gives (-1.8, 1.2, 0).
			var place = new Vector3((n - 1) % 6 * 1.2f - 3, (n - 1) / 6 * 1.2f, 0);
			var box = Tappable("box" + n, place, calendar).AddComponent<OpenAventBox>();
			box.boxNumber = n;
			box.magicalEffect = Add("box" + n + "_effect", Vector3.zero, box.transform, false);
			box.magicalToyIllumination = Add("box" + n + "_light", Vector3.zero, box.transform, false);
			// The toy shares the calendar parent and the box's place, so it appears exactly where
			// its box is.
			box.objectsToActivate = new[] { Add("box" + n + "_toy", place, calendar, false) };
		}

		var tree = Add("tree", new Vector3(6, 0, 6)).AddComponent<TreeLightController>();
		tree.group1 = new[] { Add("garland1", new Vector3(0, 1, 0), tree.transform, false) };
		tree.group2 = new[] { Add("garland2", new Vector3(0, 2, 0), tree.transform, false) };
		tree.group3 = new[] { Add("garland3", new Vector3(0, 3, 0), tree.transform, false) };
		tree.shouldStartImmediately = true;

		var shape = Add("shape", new Vector3(-6, 0, 6)).AddComponent<MegaShape>();
		// The segments are 4, 4 and √20 ≈ 4.47 long. Sampling by length at 0.5 (about 6.24 along)
		// therefore falls in the second segment.
		shape.splines.Add(new MegaSpline { knots = { Vector3.zero, new Vector3(4, 0, 0), new Vector3(4, 0, 4), new Vector3(0, 2, 4) } });
		shape.gameObject.AddComponent<MeshMaker>();
		Add("rider", new Vector3(-6, 0, 6));
	}
}

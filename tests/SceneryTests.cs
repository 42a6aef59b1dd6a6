/*
 * Checks the scenery scripts on the built scene: garlands that take turns, advent boxes that open
 * according to today's date and the saved prefs, and the choice of language. It also covers the
 * MegaShape mesh built at start and the tweens that move a rider along the shape or one of its
 * splines. The date-dependent results are computed from the machine's clock, so the same
 * assertions hold in and out of season.
 */
using System;
using System.IO;
using System.Globalization;
using UnityEngine;
using Xunit;

public class SceneryTests : SceneTest
{
	[Fact]
	public void TreeLightsCycleThroughTheGroups()
	{
		// Timeline: after the first frame garlands 1 and 2 are lit; at 2.4 s 3 is still dark; at
		// 3.6 s 2 and 3 are lit; at 7.2 s 1 and 3 are lit.
		Host.Frame();
		Assert.True(Find("garland1").activeSelf && Find("garland2").activeSelf && !Find("garland3").activeSelf);
		Host.Run(2.4f);
		Assert.True(Find("garland1").activeSelf && !Find("garland3").activeSelf);
		Host.Run(1.2f);
		Assert.True(!Find("garland1").activeSelf && Find("garland2").activeSelf && Find("garland3").activeSelf);
		Host.Run(3.6f);
		Assert.True(Find("garland1").activeSelf && !Find("garland2").activeSelf && Find("garland3").activeSelf);
	}

	/// <summary>
	/// December through March counts as the season.
	/// </summary>
	static bool InSeason { get { return DateTime.Now.Month == 12 || DateTime.Now.Month < 4; } }

	[Fact]
	public void AdventBoxOpensOnTapFromItsDayInSeason()
	{
		// The boxes are set closed before the first frame, because the saved state is read at
		// startup.
		PlayerPrefs.SetInt("box_1", 0);
		PlayerPrefs.SetInt("box_24", 0);
		Host.Frame();
		Tap("box1");
		Tap("box24");
		Assert.Equal(!InSeason, Find("box1").activeSelf);
		Assert.Equal(InSeason, Find("box1_toy").activeSelf && Find("box1_effect").activeSelf && Find("box1_light").activeSelf);
		// Box 24 opens only from 24 December on, or in January to March.
		Assert.Equal(DateTime.Now.Month < 4 || (DateTime.Now.Month == 12 && DateTime.Now.Day >= 24), !Find("box24").activeSelf);
		// Opening a box stores box_1=1 in PlayerPrefs.txt; the values are reset and saved
		// afterward so the file does not carry them into other runs.
		Assert.Equal(InSeason, File.Exists("PlayerPrefs.txt") && File.ReadAllText("PlayerPrefs.txt").Contains("box_1=1"));
		PlayerPrefs.SetInt("box_1", 0);
		PlayerPrefs.SetInt("box_24", 0);
		PlayerPrefs.Save();
	}

	[Fact]
	public void SavedBoxStaysOpenInSeasonAndIsResetOutOfIt()
	{
		PlayerPrefs.SetInt("box_2", 1);
		Host.Frame();
		Assert.Equal(!InSeason, Find("box2").activeSelf);
		Assert.Equal(InSeason, Find("box2_toy").activeSelf);
		// Out of season a saved open box is reset to 0 and shown closed.
		Assert.Equal(InSeason ? 1 : 0, PlayerPrefs.GetInt("box_2"));
		PlayerPrefs.SetInt("box_2", 0);
	}

	[Fact]
	public void LanguageIsTheSavedOneThenTheSystemsThenEnglish()
	{
		var manager = SmartLocalization.LanguageManager.Instance;
		var culture = CultureInfo.CurrentUICulture;
		try
		{
			// A saved "es" wins over the system's English; without a saved language the system's
			// Spanish wins; an unsupported German falls back to English.
			PlayerPrefs.SetString("language", "es");
			CultureInfo.CurrentUICulture = new CultureInfo("en");
			Host.Frame();
			Assert.Equal("es", manager.LoadedLanguage);

			PlayerPrefs.DeleteKey("language");
			CultureInfo.CurrentUICulture = new CultureInfo("es");
			RestartWith("en");
			Host.Frame();
			Assert.Equal("es", manager.LoadedLanguage);

			CultureInfo.CurrentUICulture = new CultureInfo("de");
			RestartWith("es");
			Host.Frame();
			Assert.Equal("en", manager.LoadedLanguage);
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
	}

	static void RestartWith(string language)
	{
		// The language is changed before the rebuild, so the result must come from startup and not
		// from the language left loaded.
		SmartLocalization.LanguageManager.Instance.ChangeLanguage(language);
		Host.Clear();
		ChristmasScene.Build();
	}

	[Fact]
	public void ShapeMeshIsBuiltAtStart()
	{
		var shape = Find("shape").GetComponent<MegaShape>();
		// The mesh points stay empty until the first frame runs the shape's start, then run from
		// the first to the last knot.
		Assert.Empty(shape.meshPoints);
		Host.Frame();
		Near(shape.splines[0].knots[0], shape.meshPoints[0]);
		Near(shape.splines[0].knots[3], shape.meshPoints[shape.meshPoints.Count - 1]);
	}

	[Fact]
	public void ShapeTweenMovesAlongTheCurveFacingAhead()
	{
		var shape = Find("shape").GetComponent<MegaShape>();
		var rider = Find("rider").transform;
		var path = new MegaShapeTweenProperty(shape);
		// The ranges overlap. At alpha 0.3 the first gives 0.1, at 0.5 the second gives 0.5, and
		// after the tween ends, outside both, the result is -1.
		path.AddSpecificRange(0.2f, 0.4f, 0.1f, MegaShapeTweenProperty.LookType.ForwardPlusBackward);
		path.AddSpecificRange(0.3f, 0.6f, 0.5f, MegaShapeTweenProperty.LookType.Up);
		Go.to(rider, 1, new GoTweenConfig().addTweenProperty(path));
		Host.Run(0.3f);
		Assert.Equal(0.1f, path.isPositionWithinRange());
		Host.Run(0.2f);
		Assert.Equal(0.5f, path.alphaPosition, 3);
		Assert.Equal(0.5f, path.isPositionWithinRange());
		Near(shape.InterpCurve3D(0, 0.5f, true), rider.position);
		Near(new Vector3(0, 0, 1), rider.rotation * Vector3.forward);
		Host.Run(0.6f);
		Assert.Equal(-1, path.isPositionWithinRange());
		Near(shape.transform.position + new Vector3(0, 2, 4), rider.position);

		var start = rider.position;
		// With the second argument true, the path is taken relative to the rider's start, so 0.1 s
		// in, the point on the curve is added to that start.
		Go.to(rider, 1, new GoTweenConfig().addTweenProperty(new MegaShapeTweenProperty(shape, true)));
		Host.Run(0.1f);
		Near(shape.InterpCurve3D(0, 0.1f, true) + start, rider.position);
		Near(new Vector3(1, 0, 0), rider.rotation * Vector3.forward);
	}

	[Fact]
	public void SplineTweenAddsItsShiftAndBendsUpInsideTheRange()
	{
		var spline = Find("shape").GetComponent<MegaShape>().splines[0];
		var rider = Find("rider").transform;
		// The spline tween adds its shift of (0, 10, 0) to every point on the curve.
		var path = new MegaSplineTweenProperty(spline, new Vector3(0, 10, 0), tangentStep: 0.05f);
		path.AddSpecificRange(0.3f, 0.4f, 0.35f, MegaSplineTweenProperty.LookType.ForwardPlusBackward);
		Go.to(rider, 1, new GoTweenConfig().addTweenProperty(path));
		int knot = 0;
		Host.Run(0.1f);
		Near(spline.InterpCurve3D(0.1f, true, ref knot) + new Vector3(0, 10, 0), rider.position);
		Near(new Vector3(1, 0, 0), rider.rotation * Vector3.forward);
		Near(Vector3.up, rider.rotation * Vector3.up);
		// 0.1 + 7/30 = 1/3 s, which is inside 0.3 to 0.4, so the range gives 0.35 and the rider's
		// up turns toward -x.
		Host.Run(7 / 30f);
		Assert.Equal(0.35f, path.isPositionWithinRange());
		Near(new Vector3(0, 0, 1), rider.rotation * Vector3.forward);
		Near(new Vector3(-1, 0, 0), rider.rotation * Vector3.up);

		// 0.7 s more takes the total past 1 s, so the first tween has ended before the relative
		// one starts.
		Host.Run(0.7f);
		var start = rider.position;
		Go.to(rider, 1, new GoTweenConfig().addTweenProperty(new MegaSplineTweenProperty(spline, new Vector3(0, 10, 0), true)));
		Host.Run(0.1f);
		Near(spline.InterpCurve3D(0.1f, true, ref knot) + start + new Vector3(0, 10, 0), rider.position);
		Near(new Vector3(1, 0, 0), rider.rotation * Vector3.forward);
	}
}

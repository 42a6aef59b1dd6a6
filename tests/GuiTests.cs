/*
 * Checks the GUI through the call list that GUI.drawn records. Escape or a pause opens a quit
 * dialog that sets timeScale to 0. Clicks on its buttons resume play or quit. The corner button
 * opens the store link, or returns from a zoom.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GuiTests : SceneTest
{
	[Fact]
	public void EscapeShowsTheQuitDialogAndItsButtonsWork()
	{
		// With no saved language the dialog label is the English text that the assertion expects.
		PlayerPrefs.DeleteKey("language");
		Host.Run(1.1f);
		Host.PressEscape();
		Host.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("label (320, 266, 640, 133) Do you want to leave the game?", GUI.drawn);
		Assert.Equal(new[] { "button (320, 400, 200, 200) exit", "button (640, 400, 200, 200) keep_playing" }, GUI.drawn.GetRange(2, 2));
		// The point (700, 500) lies inside keep_playing, which spans x 640 to 840 and y 400 to
		// 600, so play resumes.
		Host.Click(700, 500);
		Host.Frame();
		Assert.Equal(1, Time.timeScale);
		Host.Frame();
		Assert.Equal(new[] { "button (1190, 0, 89, 89) store" }, GUI.drawn);

		// Quit does not stop the host at once; it opens the dialog box, and only the exit click at
		// (400, 500), inside 320 to 520, sets Host.quit.
		Application.Quit();
		Assert.False(Host.quit);
		Host.Frame();
		Assert.StartsWith("box ", GUI.drawn[0]);
		Host.Click(400, 500);
		Host.Frame();
		Assert.True(Host.quit);
	}

	[Fact]
	public void PauseShowsTheQuitDialog()
	{
		Host.Run(0.1f);
		Host.Pause();
		Host.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(4, GUI.drawn.Count);
	}

	[Fact]
	public void CornerButtonOpensTheStoreOrReturnsFromZoom()
	{
		// The store link shows up only as console output, so the console is captured and restored
		// in finally for the tests that follow.
		var output = Console.Out;
		var written = new StringWriter();
		Console.SetOut(written);
		try
		{
			Host.Run(1.1f);
			Host.Click(1200, 10);
			Host.Frame();
			Assert.Contains("OpenURL market://details?id=", written.ToString());
		}
		finally
		{
			Console.SetOut(output);
		}
		Tap("shelf");
		Host.Run(1.1f);
		Host.Click(10, 10);
		Host.Frame();
		Assert.Equal("game", Controller.currentPosition);
	}
}

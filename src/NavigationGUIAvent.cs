/*
 * Draws the on-screen navigation and a quit menu, and picks the UI language at startup. A pause,
 * the Escape key or a first quit request sets escapeCount to 1. That freezes time and makes OnGUI
 * draw a full-screen quit menu, and choosing to keep playing clears it. With no menu up, OnGUI
 * shows a back button while the camera is zoomed and otherwise a button that opens
 * theChristmasSpiritURL.
 */
using UnityEngine;

public class NavigationGUIAvent : MonoBehaviour {

	public const string PLAYERPREFS_LANGUAGE_KEY = "language";
	
	CameraController cameraController;
	
	SmartLocalization.LanguageManager languageManager;
	SmartLocalization.SmartCultureInfo[] listOfLanguages;
	
	int currentLanguage;
	
	public GUISkin backIconSkin;
	public GUISkin theChristmasSpiritIconSkin;
	public GUISkin quitMenuSkin;
	public Texture2D exitIcon;
	public Texture2D keepPlayingIcon;
	
	Rect topLeft;
	Rect topRight;
	Rect bottomLeft;
	Rect bottomRight;
	Rect middleLeft;
	
	int escapeCount;
	
	string theChristmasSpiritURL;
	
	float ratio = 0.07f;
	
	// Use this for initialization
	void Start () {
		theChristmasSpiritURL = "market://details?id=com.solsania.thespiritofchristmas";
		
		// CameraController must be on the same GameObject, since OnGUI reads its state every
		// frame.
		cameraController = GetComponent<CameraController>();
		
		languageManager = SmartLocalization.LanguageManager.Instance;
		
		listOfLanguages = languageManager.GetSupportedLanguages().ToArray();
		SmartLocalization.SmartCultureInfo systemLanguage = languageManager.GetSupportedSystemLanguage();
		
		// A saved language wins, then a supported system language, then "en".
		if (PlayerPrefs.HasKey(PLAYERPREFS_LANGUAGE_KEY))
		{
			languageManager.ChangeLanguage(PlayerPrefs.GetString(PLAYERPREFS_LANGUAGE_KEY));
		}
		else if (systemLanguage != null)
		{
			languageManager.ChangeLanguage(systemLanguage);
		}
		else
		{	
			languageManager.ChangeLanguage("en");
		}
		
		// Finds the loaded language in the supported list; if none matches, currentLanguage stays
		// 0.
		for (int i = 0; i < listOfLanguages.Length; i++)
		{
			if (listOfLanguages[i].languageCode == languageManager.LoadedLanguage)
			{
				currentLanguage = i;
				break;
			}
		}
	}
	
	void Update()
	{	
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Time.timeScale = 0;
			escapeCount = 1;
		}
	}	
	
	void OnApplicationPause() {
		Time.timeScale = 0;
		escapeCount = 1;
	}
	
	/// <summary>
	/// The first quit request while no menu is shown is cancelled and the quit menu shown instead;
	/// a request while the menu is shown goes through.
	/// </summary>
	void OnApplicationQuit() {
		if (escapeCount == 0)
		{
			escapeCount = 1;
			Application.CancelQuit();
		}
	}
	
	void OnGUI () {
		// Corner buttons are squares whose side is ratio times the screen width, recomputed each
		// frame; on a 1280-pixel-wide screen that is (int)89.6 = 89 px, and topRight starts at
		// (int)1190.4 = 1190.
		topLeft = new Rect(0,0,(int)(Screen.width * ratio),(int)(Screen.width * ratio));
		topRight = new Rect((int)(Screen.width * (1 - ratio)),0,(int)(Screen.width * ratio),(int)(Screen.width * ratio));
		bottomLeft = new Rect(0,(int)(Screen.height - Screen.width * ratio),(int)(Screen.width * ratio),(int)(Screen.width * ratio));
		bottomRight = new Rect((int)(Screen.width * (1 - ratio)),(int)(Screen.height - Screen.width * ratio),(int)(Screen.width * ratio),(int)(Screen.width * ratio));
		middleLeft = new Rect(0,(int)((Screen.height - Screen.width * ratio * 2.0f) / 2),(int)(Screen.width * ratio * 3),(int)(Screen.width * ratio * 2));
		
		if (escapeCount == 1)
		{
			GUI.skin = quitMenuSkin;
			
			GUI.Box(new Rect(0,0,Screen.width,Screen.height), string.Empty);
			
			GUI.Label(new Rect(Screen.width * 1/4, Screen.height * 2/6, Screen.width * 2/4, Screen.height * 1/6), languageManager.GetTextValue("gui.escape"));
			
			// Both buttons share the skin's button style, so its backgrounds are swapped before
			// each button is drawn.
			GUI.skin.button.normal.background = exitIcon;
			GUI.skin.button.active.background = exitIcon;
			GUI.skin.button.focused.background = exitIcon;
			GUI.skin.button.hover.background = exitIcon;
			
			// Square buttons a quarter of the screen height on a side, placed at a quarter and at
			// half of the screen width, halfway down.
			if (GUI.Button (new Rect(Screen.width / 4, Screen.height * 4/8, Screen.height / 4, Screen.height / 4), string.Empty)) {
				Application.Quit();
			}
			
			GUI.skin.button.normal.background = keepPlayingIcon;
			GUI.skin.button.active.background = keepPlayingIcon;
			GUI.skin.button.focused.background = keepPlayingIcon;
			GUI.skin.button.hover.background = keepPlayingIcon;
			
			if (GUI.Button (new Rect(Screen.width / 2, Screen.height * 4/8, Screen.height / 4, Screen.height / 4), string.Empty)) {
				escapeCount = 0;
				Time.timeScale = 1;
			}	
		}
		else
		{	
			if (cameraController.currentPosition == "zoom")
			{
				GUI.skin = backIconSkin;
				if (GUI.Button(topLeft, string.Empty))
				{
					// Leaving zoom goes back to game 0; the return skips the rest of this GUI
					// pass.
					cameraController.MoveToGamePosition(0);
					return;
				}
			}
			else
			{
				GUI.skin = theChristmasSpiritIconSkin;
				if (GUI.Button(topRight, string.Empty))
				{
					Application.OpenURL(theChristmasSpiritURL);
					return;
				}
			}
		}
	}
}

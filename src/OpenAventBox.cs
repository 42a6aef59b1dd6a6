/*
 * A numbered box that, once opened, shows its contents, and remembers this in PlayerPrefs under
 * "box_" plus boxNumber. On Start, boxes opened earlier in the season stay open, and the flag is
 * reset from April to November so boxes close again each year.
 */
using UnityEngine;
using TouchScript.Gestures;
using System;

public class OpenAventBox : MonoBehaviour {

	public int boxNumber;
	public GameObject magicalEffect;
	public GameObject magicalToyIllumination;
	
	string prefKey;
	
	public GameObject[] objectsToActivate;
	
	void Start ()
	{
		prefKey = "box_" + boxNumber;
		
		if (PlayerPrefs.HasKey(prefKey))
		{
			// Months 4 to 11 clear the saved flag; in other months a non-zero flag hides the box
			// and shows its contents at once.
			if (DateTime.Now.Month >= 4 && DateTime.Now.Month < 12)
			{
				PlayerPrefs.SetInt(prefKey, 0);
			}
			else if (PlayerPrefs.GetInt(prefKey) != 0)
			{
				gameObject.SetActive(false);
				for (int i = 0; i < objectsToActivate.Length; i++)
				{
					objectsToActivate[i].SetActive(true);	
				}
			}
		}
		else
		{
			PlayerPrefs.SetInt(prefKey, 0);
		}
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
		// Opens in December when the day of month is at least boxNumber, and on any day from January
		// to March. For example, box 24 opens from the 24th.
		if ((DateTime.Now.Month == 12 && DateTime.Now.Day >= boxNumber) || DateTime.Now.Month < 4)
		{
			magicalEffect.SetActive(true);
			// The effect and illumination are moved to the box's parent so they stay active after
			// the box itself is deactivated.
			magicalEffect.transform.parent = gameObject.transform.parent;
			magicalToyIllumination.SetActive(true);
			magicalToyIllumination.transform.parent = gameObject.transform.parent;
			for (int i = 0; i < objectsToActivate.Length; i++)
			{
				objectsToActivate[i].SetActive(true);	
			}
			// Saved right away so the opened state survives a restart.
			PlayerPrefs.SetInt(prefKey, 1);
			PlayerPrefs.Save();
			gameObject.SetActive(false);
		}	
	}		
}

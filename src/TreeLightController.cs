/*
 * Cycles three groups of garland objects on and off in a fixed pattern, looping forever once
 * shouldStartImmediately has started it.
 */
using UnityEngine;
using System.Collections;

public class TreeLightController : MonoBehaviour {

	public delegate void ChristmasTreeAction ();
	public static event ChristmasTreeAction OnTreeLightSwitchedOn;
	
	int currentNumberOfGarlands;
	int maxNumberOfGarlands = 3;
	
	public GameObject[] group1;
	public GameObject[] group2;
	public GameObject[] group3;
	
	public bool shouldStartImmediately = false;
	
	void Start()
	{
		if (shouldStartImmediately)
		{
			// Started by its name, so the string must match the method name.
			StartCoroutine("SwitchOnGarland");
		}
	}
	
	IEnumerator SwitchOnGarland()
	{
		while (true){
			//GROUP 1+2
			ManageGroup(group1, true);
			ManageGroup(group2, true);
			
			// Each loop lights groups 1+2, then 2+3, then 1+3, holding each for a random 2.5 to
			// 3.5 s; switching off group 3 leaves only group 1 until the loop turns group 2 back
			// on.
			yield return new WaitForSeconds(Random.Range(2.5f, 3.5f));
			
			ManageGroup(group1, false);
			ManageGroup(group3, true);
			
			yield return new WaitForSeconds(Random.Range(2.5f, 3.5f));
			
			ManageGroup(group2, false);
			ManageGroup(group1, true);
			
			yield return new WaitForSeconds(Random.Range(2.5f, 3.5f));
			
			ManageGroup(group3, false);
		}		
	}
	
	void ManageGroup(GameObject[] group, bool active)
	{
		for (int i = 0; i < group.Length; i++)
		{
			group[i].SetActive(active);
		}
	}
}

/*
 * At start, shows the level object matching the 1-based level in Preferences and hides the rest.
 * With isTesting on, it stores TestLevel as the level and activates only that object.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour 
{
   


	public GameObject[] Levels;
	public bool isTesting=false;
	public int TestLevel;
	// Use this for initialization
	void Start () 
	{
        print(".........Levels LEngth "+ Levels.Length);
		if (isTesting)
		{
			Preferences.Instance.Level = TestLevel;
          
                Levels[TestLevel - 1].SetActive(true);
      
        } 
		
        else{
			
			
			
			
			for (int i = 0; i < Levels.Length; i++) 
			{
				// Levels are 1-based, so Level 3 enables Levels[2].
				if (i == Preferences.Instance.Level-1) 
				{ 
					Levels[i].SetActive (true);
				}
				else
				{
					Levels[i].SetActive (false);
				}
			}
			
			
		}

	}
	

}

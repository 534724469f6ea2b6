/*
 * When the Player enters, it stops the nearest Animator and hides the nearest MeshRenderer on this
 * object or its parents, then reports level completion.
 */
using UnityEngine;

public class LevelComplete : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		
		if(other.tag=="Player")
		{
			transform.GetComponentInParent<Animator>().enabled =false;
			transform.GetComponentInParent<MeshRenderer>().enabled =false;
			GameManager.instance.LevelComplete ();
		}
	}
}

/*
 * Ends the game when a collider whose tag appears in tags enters this trigger.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

	public string[] tags;
	void OnTriggerEnter(Collider other)
	{

		for (int i = 0; i < tags.Length; i++) {
			if (other.tag == tags[i]) {
				FindObjectOfType<GameManager> ().GameOver ();
			}
		}
		
	}
}

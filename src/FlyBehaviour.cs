/*
 * One public flag, fly; the tests set it true to block level completion.
 */
using UnityEngine;

public class FlyBehaviour : MonoBehaviour
{
	public bool fly;
}

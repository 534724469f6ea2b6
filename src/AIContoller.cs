using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The traffic: keeps up to maxVehicles vehicles in the scene, each a copy of one of vehiclesPrefabs.
/// Spawning waits for Update, so MissionAI.Start can change both first.
/// </summary>
public class AIContoller : MonoBehaviour
{
	public int maxVehicles = 5;
	public GameObject[] vehiclesPrefabs;
	List<GameObject> vehicles = new List<GameObject>();

	void Update()
	{
		vehicles.RemoveAll(v => v == null);
		while (vehicles.Count < maxVehicles)
		{
			vehicles.Add(Instantiate(vehiclesPrefabs[Random.Range(0, vehiclesPrefabs.Length)]));
		}
	}
}

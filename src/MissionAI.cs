/*
 * Sets up the scene for the chosen mission at start and exposes itself through a static instance.
 * For Mission3 it activates MissionObject. For Mission7 to Mission10 it limits the AIContoller on
 * MissionObject to one vehicle, whose only prefab is MissionOtherObject. MissionDone only logs,
 * and only for the first two missions.
 */
using UnityEngine;

public class MissionAI : MonoBehaviour
{

    public GameObject MissionObject, MissionOtherObject;

    /// <summary>
    /// Set in Awake so that other scripts can reach it from their Start; a later instance
    /// overwrites an earlier one.
    /// </summary>
    public static MissionAI instance;

    public Mission mission;



    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        switch (mission)
        {
            case Mission.Mission3:
                MissionObject.SetActive(true);

                break;


            case Mission.Mission7:
                MissionObject.GetComponent<AIContoller>().maxVehicles = 1;
                // Resize keeps the first prefab and drops the rest, then SetValue replaces that
                // prefab, leaving an array holding only MissionOtherObject.
                System.Array.Resize<GameObject>(ref MissionObject.GetComponent<AIContoller>().vehiclesPrefabs, 1);
                MissionObject.GetComponent<AIContoller>().vehiclesPrefabs.SetValue(MissionOtherObject, 0);
                break;

            case Mission.Mission8:
                MissionObject.GetComponent<AIContoller>().maxVehicles = 1;
                System.Array.Resize<GameObject>(ref MissionObject.GetComponent<AIContoller>().vehiclesPrefabs, 1);
                MissionObject.GetComponent<AIContoller>().vehiclesPrefabs.SetValue(MissionOtherObject, 0);
                break;

            case Mission.Mission9:
                MissionObject.GetComponent<AIContoller>().maxVehicles = 1;
                System.Array.Resize<GameObject>(ref MissionObject.GetComponent<AIContoller>().vehiclesPrefabs, 1);
                MissionObject.GetComponent<AIContoller>().vehiclesPrefabs.SetValue(MissionOtherObject, 0);
                break;

            case Mission.Mission10:
                MissionObject.GetComponent<AIContoller>().maxVehicles = 1;
                System.Array.Resize<GameObject>(ref MissionObject.GetComponent<AIContoller>().vehiclesPrefabs, 1);
                MissionObject.GetComponent<AIContoller>().vehiclesPrefabs.SetValue(MissionOtherObject, 0);
                break;


        }

        print("******* Level NO : "+Preferences.Instance.Level);
    }


    public void MissionDone()
    {
        // Other missions match no case and do nothing.
        switch (mission)
        {

            case Mission.Mission1:
                print("Mission 1 Done");
                break;

            case Mission.Mission2:
                print("Mission 2 Done");
                break;


        }

    }


}

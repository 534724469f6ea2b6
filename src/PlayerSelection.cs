/*
 * Swaps the player selection panel for the loading object when a player is pressed.
 */
using UnityEngine;

public class PlayerSelection : MonoBehaviour
{
    public GameObject dailPlayerSelection,loading;

    public void PressPlayer(int levelNo)
    {
        dailPlayerSelection.SetActive(false);
      loading.SetActive(true);
    }
}

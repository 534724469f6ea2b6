/*
 * Locks or unlocks the level buttons from the saved unlock index. Pressing a button stores its
 * level number and loads the Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour
{
    public GameObject dailLevelSelection;
    public Button[] Levels;
    public Sprite disabletrophy;

    void Start()
    {
        for (int i = 0; i < Levels.Length; i++)
        {
            // Buttons up to and including the unlock index are open, so UnlockLevel 3 enables
            // buttons 0 through 3.
            if (i <= Preferences.Instance.UnlockLevel)
            {
                Levels[i].transform.Find("_lock").gameObject.SetActive(false);
                Levels[i].interactable = true;
            }
            else
            {
                Levels[i].transform.Find("_lock").gameObject.SetActive(true);
                Levels[i].transform.Find("Image").gameObject.SetActive(false);
                Levels[i].interactable = false;
            }

        }
        if (Preferences.Instance.UnlockLevel < 10)
        {
            
            // The highest unlocked button shows the disabled trophy sprite; this is skipped once
            // UnlockLevel reaches 10.
            Levels[Preferences.Instance.UnlockLevel].transform.Find("Image").GetComponent<Image>().sprite = disabletrophy;
        }

    }

    public void PressLevel(int levelNo)
    {
        Preferences.Instance.Level = levelNo;
        SceneManager.LoadScene("Loading");
        CanvasMenu.instance.BtnSound();
    }
}

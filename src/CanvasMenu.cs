/*
 * Handles the main menu canvas. Most buttons play a one-shot click sound and toggle the main menu,
 * level selection and exit panels. BtnExit instead passes quitting to the Android activity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;




public class CanvasMenu : MonoBehaviour {

	public GameObject dailMainMenu;
	public GameObject dailExit;
	public GameObject dailLevelSelection;
	public GameObject loading;
	AudioSource audioSource;
	public AudioClip buttonSound;
	public static CanvasMenu instance;



	void Awake  ()
	{
		// Each Awake overwrites the static handle, so it points to the most recently loaded menu.
		instance = this;
	}



	void Start () 
	{
		audioSource = GetComponent<AudioSource> ();
		// Time.timeScale persists across scene loads, so setting it to 1 keeps the menu running
		// even if a previous scene set it to 0.
		Time.timeScale = 1;
		dailMainMenu.SetActive(true);
	}

	public void BtnPlay (GameObject ambulanceAnim)
	{
		audioSource.PlayOneShot (buttonSound);

		dailMainMenu.SetActive(false);
		dailLevelSelection.SetActive (true);
	}

    public void BtnExit ()
	{
        Debug.Log ("-------------退出-------------");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // Calls the activity's Java exit method through JNI. Unlike the other handlers,
                // this one plays no click sound.
                jo.Call("exit");
            }
        }
	}

	public void BtnMainMenu ()
	{
		audioSource.PlayOneShot (buttonSound);
		dailMainMenu.SetActive(true);
		dailLevelSelection.SetActive (false);
	}

	public void RateNow()
	{
		audioSource.PlayOneShot (buttonSound);
	}
   
	public void MoreGames()
	{
		audioSource.PlayOneShot (buttonSound);
    }

	public void BtnExitYes ()
	{
		audioSource.PlayOneShot (buttonSound);
		Application.Quit ();
	}

	public void BtnExitNo ()
	{
		audioSource.PlayOneShot (buttonSound);
		dailMainMenu.SetActive(true);
		dailExit.SetActive (false);
	}

	public void BtnSound ()
	{
		audioSource.PlayOneShot (buttonSound);
	}



}

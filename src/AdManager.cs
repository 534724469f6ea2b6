/*
 * Keeps the first AdManager alive across scene loads and forwards each ShowAD call to the ShowAD
 * method of Unity's current Android activity.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {

	public static AdManager Instance;

	void Start () {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad (this);
		} else {
			// A later duplicate destroys its whole GameObject, so only the first instance stays.
			Destroy (gameObject);
		}
	}

    public void ShowAD ()
	{
    Debug.Log ("-------------广告-------------");

    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
    {
        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            jo.Call("ShowAD");
        }
    }
}
}

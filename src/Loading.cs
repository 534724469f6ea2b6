/*
 * Loads a scene in the background and shows its progress on a fill image, letting the scene switch
 * only after the bar is full.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;

public class Loading : MonoBehaviour
{
    public Image fillImag;

    private AsyncOperation async;
    public string sceneToLoad = "GamePlay";

    void Start()
    {
        Time.timeScale = 1;
        async =  SceneManager.LoadSceneAsync(sceneToLoad);
        async.allowSceneActivation = false;
        _Loading();
    }

     public void _Loading()
    {
        // While activation is held, progress stops at 0.9; until then the bar tweens toward the
        // current progress and this method reruns half a second after each tween.
        if (async.progress >= 0.9f)
        {
            fillImag.DOFillAmount(1, 1).OnComplete(() =>
            {
                async.allowSceneActivation = true;
            }).WaitForCompletion();
        }
        else
        {
           fillImag.DOFillAmount(async.progress, 1).OnComplete(() =>
            {
                Invoke("_Loading", .5f);
            }).WaitForCompletion();
        }
    }

}

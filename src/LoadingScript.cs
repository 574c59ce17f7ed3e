/*
 * Loads sceneToLoad asynchronously when the object starts and copies the load progress into the
 * progress bar on each frame until progress reaches 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DuloGames.UI;

public class LoadingScript : MonoBehaviour
{
    public DuloGames.UI.UIProgressBar progressbar;

    public string sceneToLoad;

    // Start is called before the first frame update
    void Start()
    {
        // A null name starts no load, and the bar is left untouched.
        if (sceneToLoad != null)
        {
            StartCoroutine(LoadGame());
        }
    }

    private IEnumerator LoadGame()
    {
        var gameLevel = SceneManager.LoadSceneAsync(sceneToLoad);

        // Progress runs from 0 toward 1, and it is polled once per frame through
        // WaitForEndOfFrame.
        while (gameLevel.progress < 1)
        {
            Debug.Log("Loading scene progres : " + gameLevel.progress);
            if (progressbar != null)
            {
                progressbar.fillAmount = gameLevel.progress;
            }
            yield return new WaitForEndOfFrame();
        }
    }
}

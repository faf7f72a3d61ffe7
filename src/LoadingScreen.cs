/*
 * Loads the next scene in build order in the background and fills an image with its progress. The
 * scene is activated only once loading reaches 0.9.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    public Image LoadingImage;

    void Start()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
        operation.allowSceneActivation = false;

        while (!operation.isDone)
        {
            LoadingImage.fillAmount = operation.progress;

            // While activation is held back, progress stops at 0.9 and isDone stays false, so this
            // check is what lets the loop end.
            if (operation.progress >= 0.9f)
            {
                operation.allowSceneActivation = true;
            }

            yield return null;
        }
    }
}

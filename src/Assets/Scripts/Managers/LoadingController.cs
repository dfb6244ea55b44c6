/*
 * Starts loading the Street_Expanded scene in the background with activation held back, and on
 * each frame once progress reaches 0.9 allows activation and calls StreetManagerView's
 * UpdateScene(0). Its Random is shared with SplashPigeon.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour
{
    public System.Random Random;
    private AsyncOperation _async;

    private void Awake()
    {
        Random = new System.Random();
        StartCoroutine(LoadingScreen());
    }

    private IEnumerator LoadingScreen()
    {
        _async = SceneManager.LoadSceneAsync("Street_Expanded");
        _async.allowSceneActivation = false;
        while (_async.isDone == false)
        {
            if (_async.progress >= 0.9f)
            {
                _async.allowSceneActivation = true;
                StreetManagerView.Instance.UpdateScene(0);
            }
            yield return null;
        }

    }
}

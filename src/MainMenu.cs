/*
 * Main menu buttons play a click and wait half a second of scaled time. They then load a scene in
 * the background behind a loading screen whose fill image shows progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    private static MainMenu instance;
    [SerializeField] GameObject loadingScreenObj;
    [SerializeField] Image fillImage;

    AsyncOperation asysnc;
    [SerializeField] AudioSource clickAudioSource;
    private void Awake()
    {
        instance = this;
    }

    public static MainMenu Instance()
    {
        return instance;
    }

    public void LoadGame(int sceneID)
    {
        clickAudioSource.Play();
        StartCoroutine(LoadLevel(sceneID));
    }

    /// <summary>
    /// Takes the same path as LoadGame; only the scene index passed in differs.
    /// </summary>
    public void LoadLevelSelection(int sceneID)
    {
        clickAudioSource.Play();
        StartCoroutine(LoadLevel(sceneID));
    }

    public void QuitGame()
    {
        clickAudioSource.Play();
        Application.Quit();
    }

    IEnumerator LoadLevel(int sceneID)
    {
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(LoadingScene(sceneID));
    }

    IEnumerator LoadingScene(int lvl)
    {
        loadingScreenObj.SetActive(true);
        asysnc = SceneManager.LoadSceneAsync(lvl);
        // While activation is held back, Unity stops loading at progress 0.9, and the loop below
        // uses that as the signal to fill the bar and let the scene activate.
        asysnc.allowSceneActivation = false;

        while (!asysnc.isDone)
        {
            fillImage.fillAmount = asysnc.progress;


            if (asysnc.progress == 0.9f)
            {
                fillImage.fillAmount = 1f;
                asysnc.allowSceneActivation = true;

            }
            yield return null;
        }
    }  
}

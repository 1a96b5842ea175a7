/*
 * Returns to the main menu from the closing screen. A click sound plays, and half a second of
 * scaled time later the scene with the given build index loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ThanksMsgForAll : MonoBehaviour
{
    private static ThanksMsgForAll instance;
    [SerializeField] AudioSource clickAudioSource;

    private void Awake()
    {
        instance = this;
    }

    public static ThanksMsgForAll Instance()
    {
        return instance;
    }
    public void MainMenu(int sceneID)
    {
        clickAudioSource.Play();
        StartCoroutine(LoadLevel(sceneID));
    }

    IEnumerator LoadLevel(int sceneID)
    {
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(sceneID);
    }
}

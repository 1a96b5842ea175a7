/*
 * Handles menu buttons for levels, the main menu and clearing saves. LoadLevel opens the scene
 * index saved under a level key. When no index is saved, it plays a one-second fade on a hint text
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class LevelManager : MonoBehaviour
{
    private static LevelManager instance;
    [SerializeField] TMP_Text textToFade;
    Color targetColor = new Color(0, 0, 0, 0);
    Color textColor;

    private void Awake()
    {
        instance = this;
    }

    public static LevelManager Instance()
    {
        return instance;
    }

    void Start()
    {
        textToFade.enabled = false;
        textColor = textToFade.color;
    }

    public void LoadLevel(string levelTag)
    {
        if (PlayerPrefs.HasKey(levelTag))
        {
            SceneManager.LoadScene(PlayerPrefs.GetInt(levelTag));
        }
        else
        {
            StartCoroutine(FadeFunction(targetColor, 1f));
        }
    }

    IEnumerator FadeFunction(Color endValue, float duration)
    {
        float time = 0;
        // The color the text had at Start, so a fade begun during another still ends at it.
        Color startValue = textColor;

        while (time < duration)
        {
            textToFade.enabled = true;
            // Lerp runs from the transparent target color toward the text's Start color, so the
            // hint appears over one second and is then hidden. At half a second the color is
            // halfway.
            textToFade.color = Color.Lerp(endValue, startValue, (time / duration));
            time += Time.deltaTime;
            yield return null;
        }

        textToFade.enabled = false;
    }

    public void MainMenu(int sceneID)
    {
        SceneManager.LoadScene(sceneID);
    }

    public void ClearAllData(GameObject clearDataObject)
    {
        clearDataObject.SetActive(true);
    }
    public void ClearAllDataYesButton(GameObject clearDataObject)
    {
        // DeleteAll also removes every level key saved by LoadNextScene, so afterwards LoadLevel
        // shows the hint for every level.
        PlayerPrefs.DeleteAll();
        clearDataObject.SetActive(false);
    }
    public void ClearAllDataNoButton(GameObject clearDataObject)
    {
        clearDataObject.SetActive(false);
    }
}

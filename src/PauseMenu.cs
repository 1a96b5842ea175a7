/*
 * Handles the pause panel buttons. Pausing shows the panel and sets Time.timeScale to 0, which
 * freezes all deltaTime-driven movement; resuming and leaving set it back to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    private static PauseMenu instance;
    [SerializeField] AudioSource clickAudioSource;
    [SerializeField] GameObject pauseMenuPanel;

    private void Awake()
    {
        instance = this;
    }

    public static PauseMenu Instance()
    {
        return instance;
    }

    public void PauseMenuButton()
    {
        pauseMenuPanel.SetActive(true);
        Time.timeScale = 0;
        clickAudioSource.Play();
    }

    public void ResumeGame()
    {
        pauseMenuPanel.SetActive(false);
        Time.timeScale = 1;
        clickAudioSource.Play();
    }

    public void LoadMainMenu(int sceneID)
    {
        SceneManager.LoadScene(sceneID);
        // timeScale persists across scene loads, so it is reset here or the loaded menu would stay
        // frozen.
        Time.timeScale = 1;
        clickAudioSource.Play();
    }


}

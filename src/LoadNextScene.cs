/*
 * Marks a level as reached when an object tagged Ball enters this trigger. sceneID is saved under
 * LevelTag for LevelManager.LoadLevel, and then the next build index loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNextScene : MonoBehaviour
{
    private static LoadNextScene instance;
    [SerializeField] int sceneID;
    [SerializeField] string LevelTag;
    int nextSceneIndex;

    private void Awake()
    {
        instance = this;
    }

    public static LoadNextScene Instance()
    {
        return instance;
    }

    void Start()
    {
        // From a scene at build index 3, this gives 4.
        nextSceneIndex = SceneManager.GetActiveScene().buildIndex+1;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Ball")
        {
            PlayerPrefs.SetInt(LevelTag, sceneID);
            PlayerPrefs.Save();
            SceneManager.LoadScene(nextSceneIndex);
            collision.gameObject.SetActive(false);
        }
    }
}

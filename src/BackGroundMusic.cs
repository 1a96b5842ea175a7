/*
 * Keeps a single music object across scene loads: the first instance marks itself persistent, and
 * any later copy destroys its own GameObject in Awake.
 */
using UnityEngine;

public class BackGroundMusic : MonoBehaviour
{
    private static BackGroundMusic instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            return;
        }

        Destroy(gameObject);
    }

    public static BackGroundMusic Instance()
    {
        return instance;
    }
}

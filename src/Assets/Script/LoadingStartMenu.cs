using UnityEngine;
//跳转开始界面
using UnityEngine.SceneManagement;

public class LoadingStartMenu : MonoBehaviour
{
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Invoke finds StartMenu by its name string, so renaming that method stops the delayed
        // load.
        Invoke("StartMenu", 1.5f);
    }

    private void StartMenu()
    {
        // The "Menu" scene must be listed in the build settings to load.
        SceneManager.LoadScene("Menu");
    }
}

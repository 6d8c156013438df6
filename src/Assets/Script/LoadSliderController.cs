using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSliderController : MonoBehaviour {
    // Component reference
    public UIProgressBar progressBar;
    public UILabel lbPercent;

    // Provide to other methods
    AsyncOperation async_operation;

    // Use to show animator because value won't change slowly 
    // Cause progress value changing plus a litte increament every frame
    float mProgress = 0f;
    int mCur;

    /// <summary>
	/// Start loading the target scene
	/// </summary>
	void Start()
    {
        // Setting Load Form WHICH Scene
        // Note : The Scene must be Setting in build settings 
        StartScene("Puzzle");

    }

    void Update()
    {

        if (async_operation != null)
        {
            // While allowSceneActivation is false, AsyncOperation.progress stops at 0.9, so mCur
            // stays at 90.
            mCur = Convert.ToInt32(async_operation.progress * 100);

            // trim progress 90% to 100% 
            if (mCur == 90)
            {
                // 90 is therefore treated as fully loaded.
                mCur = 100;
            }

            // When Async loading completed
            if (mProgress == 100)
            {
                // Method that activate the loaded Scene.
                async_operation.allowSceneActivation = true;
            }
            // When still loading 
            else if (mProgress < mCur)
            {
                // Add a fixed step every frame
                mProgress += 1;

                // Update progress text.
                lbPercent.text = Math.Ceiling(mProgress) + "%";

                // Update progress bar.
                progressBar.value = mProgress / 100;
            }
        }

    }

    /// <summary>
    /// Start the loading coroutine
    /// </summary>
    public void StartScene(string scene_name)
    {
        StartCoroutine("LoadScene", scene_name);
    }

    IEnumerator LoadScene(string scene_name)
    {
        async_operation = SceneManager.LoadSceneAsync(scene_name);

        // Keeps the loaded scene inactive until Update allows it, so the bar can finish first.
        async_operation.allowSceneActivation = false;
      
        yield return async_operation;
    }
}

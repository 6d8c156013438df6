/*
 * Drives the style selection screen. Each of six named grid items sets MyClass.currentPuzzleStyle
 * to one style and loads the Level scene, but only when the item is centered in the scroll view.
 * Start scrolls the grid so the previously chosen style's item is centered, resets the picture
 * name to "0" for the next screen, and attaches click and drag handlers to objects found by
 * scene-wide name. Off-center clicks and drags only play direction sounds. The back button and the
 * Android back key both return to the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

//风格选择 主界面
public class LevelMainControll : MonoBehaviour {
    /// <summary>
    /// Its cellWidth is the distance Start scrolls per style index.
    /// </summary>
    public UIGrid basicGrid;
    public UIScrollView scrollview;
    /// <summary>
    /// Gets the same drag handlers as the items, so swipes over the background also play a
    /// direction sound.
    /// </summary>
    public UITexture dragTexture;
    // Use this for initialization
    void Start()
    {
        // Relies on the items being ordered by the enum's integer values. A style with value 3
        // shifts the view left by three cell widths, centering the fourth item.
        scrollview.MoveRelative(new Vector3(0 - (basicGrid.cellWidth * ((int)MyClass.currentPuzzleStyle)), 0, 0));

        UIEventListener.Get(dragTexture.gameObject).onDrag = GridPictureDrag;
        UIEventListener.Get(dragTexture.gameObject).onDragEnd = GridPictureDragEnd;
        //制作图片编号清空
        MyClass.currentPuzzlePicName = ("0");
        // A missing object is only logged and left without handlers.
        GameObject backButton = GameObject.Find("BackBtn");
        if (backButton != null)
        {
            UIEventListener.Get(backButton).onClick = BackButtonClick;
        }
        else
        {
            Debug.Log("err button is null");
        }
        // Each item gets its own click handler plus the shared drag handlers. The item number only
        // decides which style the click sets.
        GameObject button1 = GameObject.Find("GridItem1");
        if (button1 != null)
        {
            UIEventListener.Get(button1).onClick = GridItem1ButtonClick;
            UIEventListener.Get(button1).onDrag = GridPictureDrag;
            UIEventListener.Get(button1).onDragEnd = GridPictureDragEnd;
        }
        else
        {
            Debug.Log("err button is null");
        }
        GameObject button2 = GameObject.Find("GridItem2");
        if (button2 != null)
        {
            UIEventListener.Get(button2).onClick = GridItem2ButtonClick;
            UIEventListener.Get(button2).onDrag = GridPictureDrag;
            UIEventListener.Get(button2).onDragEnd = GridPictureDragEnd;
        }
        else
        {
            Debug.Log("err button is null");
        }
        GameObject button3 = GameObject.Find("GridItem3");
        if (button3 != null)
        {
            UIEventListener.Get(button3).onClick = GridItem3ButtonClick;
            UIEventListener.Get(button3).onDrag = GridPictureDrag;
            UIEventListener.Get(button3).onDragEnd = GridPictureDragEnd;
        }
        else
        {
            Debug.Log("err button is null");
        }
        GameObject button4 = GameObject.Find("GridItem4");
        if (button4 != null)
        {
            UIEventListener.Get(button4).onClick = GridItem4ButtonClick;
            UIEventListener.Get(button4).onDrag = GridPictureDrag;
            UIEventListener.Get(button4).onDragEnd = GridPictureDragEnd;
        }
        else
        {
            Debug.Log("err button is null");
        }
        GameObject button5 = GameObject.Find("GridItem5");
        if (button5 != null)
        {
            UIEventListener.Get(button5).onClick = GridItem5ButtonClick;
            UIEventListener.Get(button5).onDrag = GridPictureDrag;
            UIEventListener.Get(button5).onDragEnd = GridPictureDragEnd;
        }
        else
        {
            Debug.Log("err button is null");
        }
        GameObject button6 = GameObject.Find("GridItem6");
        if (button6 != null)
        {
            UIEventListener.Get(button6).onClick = GridItem6ButtonClick;
            UIEventListener.Get(button6).onDrag = GridPictureDrag;
            UIEventListener.Get(button6).onDragEnd = GridPictureDragEnd;
        }
        else
        {
            Debug.Log("err button is null");
        }
    }

    /// <summary>
    /// Checked every frame, so the back key works at any time on this screen.
    /// </summary>
    void Update()
    {
        // Android's back key arrives as Escape and goes to the same scene as BackButtonClick.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Menu");
        }
    }

    public void BackButtonClick(GameObject button)
    {
        AudioControl.DPlaySoundInstance("Click 1");
        // The click sound is started before the scene switch.
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Item 1 opens the custom style, whose pictures LevelControll.init reads from saved files
    /// instead of Resources.
    /// </summary>
    public void GridItem1ButtonClick(GameObject button)
    {
        // An item counts as selected only within 0.3 world units of the center. Any other click
        // plays the sound for the side the item is on.
        if (Math.Abs(button.transform.position.x) < 0.3)
        {
            AudioControl.DPlaySoundInstance("Click 1");
            MyClass.currentPuzzleStyle = PuzzleStyle.custom;
            SceneManager.LoadScene("Level");
        }
        else if (button.transform.position.x < 0)
        {
            AudioControl.DPlaySoundInstance("left", false, false);
        }
        else
        {
            AudioControl.DPlaySoundInstance("right", false, false);

        }
    }
    /// <summary>
    /// Same centering rule as item 1, selecting dongwu.
    /// </summary>
    public void GridItem2ButtonClick(GameObject button)
    {
        if (Math.Abs(button.transform.position.x) < 0.3)
        {
            AudioControl.DPlaySoundInstance("Click 1");
            MyClass.currentPuzzleStyle = PuzzleStyle.dongwu;
            SceneManager.LoadScene("Level");
        }
        else if (button.transform.position.x < 0)
        {
            AudioControl.DPlaySoundInstance("left", false, false);
        }
        else
        {
            AudioControl.DPlaySoundInstance("right", false, false);

        }
    }
    /// <summary>
    /// Same centering rule, selecting hanzi.
    /// </summary>
    public void GridItem3ButtonClick(GameObject button)
    {
        if (Math.Abs(button.transform.position.x) < 0.3)
        {
            AudioControl.DPlaySoundInstance("Click 1");
            MyClass.currentPuzzleStyle = PuzzleStyle.hanzi;
            SceneManager.LoadScene("Level");
        }
        else if (button.transform.position.x < 0)
        {
            AudioControl.DPlaySoundInstance("left", false, false);
        }
        else
        {
            AudioControl.DPlaySoundInstance("right", false, false);

        }
    }
    /// <summary>
    /// Same centering rule, selecting jiaotongongju.
    /// </summary>
    public void GridItem4ButtonClick(GameObject button)
    {
        if (Math.Abs(button.transform.position.x) < 0.3)
        {
            AudioControl.DPlaySoundInstance("Click 1");
            MyClass.currentPuzzleStyle = PuzzleStyle.jiaotongongju;
            SceneManager.LoadScene("Level");
        }
        else if (button.transform.position.x < 0)
        {
            AudioControl.DPlaySoundInstance("left", false, false);
        }
        else
        {
            AudioControl.DPlaySoundInstance("right", false, false);

        }
    }
    /// <summary>
    /// Same centering rule, selecting haiyangdongwu.
    /// </summary>
    public void GridItem5ButtonClick(GameObject button)
    {
        if (Math.Abs(button.transform.position.x) < 0.3)
        {
            AudioControl.DPlaySoundInstance("Click 1");
            MyClass.currentPuzzleStyle = PuzzleStyle.haiyangdongwu;
            SceneManager.LoadScene("Level");
        }
        else if (button.transform.position.x < 0)
        {
            AudioControl.DPlaySoundInstance("left", false, false);
        }
        else
        {
            AudioControl.DPlaySoundInstance("right", false, false);

        }
    }
    /// <summary>
    /// Same centering rule, selecting zimu.
    /// </summary>
    public void GridItem6ButtonClick(GameObject button)
    {
        if (Math.Abs(button.transform.position.x) < 0.3)
        {
            AudioControl.DPlaySoundInstance("Click 1");
            MyClass.currentPuzzleStyle = PuzzleStyle.zimu;
            SceneManager.LoadScene("Level");
        }
        else if (button.transform.position.x < 0)
        {
            AudioControl.DPlaySoundInstance("left", false, false);
        }
        else
        {
            AudioControl.DPlaySoundInstance("right", false, false);

        }
    }
    /// <summary>
    /// True from the first drag step beyond MyClass.dragLength until the drag ends, which limits
    /// each drag to one sound.
    /// </summary>
    private bool dragFlag = false;
    void GridPictureDrag(GameObject button, Vector2 delta)
    {

        // A positive x delta plays "left" and a negative one plays "right". Only the first
        // qualifying step of a drag sounds.
        if (delta.x > MyClass.dragLength && !dragFlag)
        {
            AudioControl.DPlaySoundInstance("left", false, false);
            dragFlag = true;
        }
        if (delta.x < -MyClass.dragLength && !dragFlag)
        {
            AudioControl.DPlaySoundInstance("right", false, false);
            dragFlag = true;
        }
    }
    /// <summary>
    /// Clears the flag so the next drag can make a sound again.
    /// </summary>
    void GridPictureDragEnd(GameObject button)
    {
        dragFlag = false;
    }
}

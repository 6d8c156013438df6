/*
 * Runs the picture-picking screen for one puzzle style. init rebuilds a horizontal NGUI grid of
 * picture cards from one of two sources: the style's Resources folder, where cards past the saved
 * progress show a lock texture, or, for the custom style, numbered JPG files in persistentDataPath
 * followed by an add card. Start and init route clicks and drags on cards, the back key and the
 * dialog buttons through UIEventListener callbacks. A centered card stores its name in
 * MyClass.currentPuzzlePicName and loads LoadSlider, while off-center cards only play a left or
 * right sound. Deleting or adding custom pictures renames files so the indices stay contiguous,
 * then calls init again. The static MyClass fields carry the style, picture name, picture count
 * and membership flag between scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using DG.Tweening;
using System.Runtime.InteropServices;
using System;

//主界面
public class LevelControll : MonoBehaviour
{

    /// <summary>
    /// Label for the notice that at most six puzzles can be made. Start hides it by making it
    /// transparent, AddPictureClickBt makes it opaque again, and Update then fades it out.
    /// </summary>
    public UILabel Show;

    /// <summary>
    /// Multiplier on elapsed seconds for the fade's Lerp factor. At 0.5 the factor reaches 1, fully
    /// transparent, two seconds after the fade starts.
    /// </summary>
    private float fadingSpeed = .5f;

    /// <summary>
    /// Set by AddPictureClickBt and cleared by Update once the label's alpha drops below 2/255.
    /// </summary>
    private bool fading;

    private float startFadingTime;

    private Color originalColor;

    /// <summary>
    /// Copy of originalColor with alpha 0, the end point of the fade.
    /// </summary>
    private Color transparentColor;
    public UIGrid basicGrid;
    public UIScrollView scrollview;
    public UITexture dragTexture;
    /// <summary>
    /// Start finds these dialogs by child name. They are shown and hidden only by DOTween scaling
    /// between Vector3.zero and Vector3.one.
    /// </summary>
    Transform dialogAddPic;
    Transform dialogDelPic;
    Transform dialogBuy;
    /// <summary>
    /// Scratch texture reused by init for each card it loads. A null load ends each loading loop.
    /// </summary>
    private Texture tmpTexture;

    /// <summary>
    /// Resolved from the natively linked iOS binary through the "__Internal" library name.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void IOS_OpenCamera();

    [DllImport("__Internal")]
    private static extern void IOS_OpenAlbum();

    private void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {

        }
        //用来做动画
        originalColor = Show.color;
        transparentColor = originalColor;
        //color alpha是0时代表完全透明
        transparentColor.a = 0f;
        //置为透明
        Show.text = "最多制作6张拼图，请删除前面的拼图后再制作新拼图";
        // The text is set while the label is transparent, so the notice stays hidden until
        // AddPictureClickBt restores originalColor.
        Show.color = transparentColor;
        // Find returns null if a child with this exact name is absent, and the handlers below then
        // fail when they use it.
        dialogAddPic = transform.Find("DailogAddPicture");
        dialogDelPic = transform.Find("DailogDelPicture");
        dialogBuy = transform.Find("DailogBuy");

        // Saved progress is keyed per style by appending the style's enum name. With no save the
        // level is 0, so only card 0 of a preset style starts unlocked.
        MyClass.currentPuzzleLevel = PlayerPrefs.GetInt("CurrentPuzzleLevel" + MyClass.currentPuzzleStyle, 0);
        // Stored as an int. A missing key defaults to 1, which Convert.ToBoolean turns into true.
        MyClass.memberFlag = Convert.ToBoolean( PlayerPrefs.GetInt("Member_Flag", 1));
        if (MyClass.memberFlag)
        {
            dialogAddPic.Find("Label").gameObject.GetComponent<UILabel>().text = "通过相册或相机制作拼图";
        }
        // Must run after the dialogs are found and memberFlag is loaded, because the custom add
        // card reads memberFlag and the card handlers use the dialog references.
        init();
        // The background drag texture shares the cards' drag handlers, so a swipe over empty space
        // also plays one direction sound.
        UIEventListener.Get(dragTexture.gameObject).onDrag = GridPictureDrag;
        UIEventListener.Get(dragTexture.gameObject).onDragEnd = GridPictureDragEnd;

        // Buttons are looked up by scene-wide name. A missing one is only logged, and its click
        // then does nothing.
        GameObject backButton = GameObject.Find("BackBtn");
        if (backButton != null)
        {
            UIEventListener.Get(backButton).onClick = BackButtonClick;
        }
        else
        {
            Debug.Log("err button is null");
        }

        GameObject confirmButton = GameObject.Find("ConfirmBtn");
        if (confirmButton != null)
        {
            UIEventListener.Get(confirmButton).onClick = ConfirmButtonClick;
        }
        else
        {
            Debug.Log("err button is null");
        }

        GameObject cancleButton = GameObject.Find("CancleBtn");
        if (cancleButton != null)
        {
            UIEventListener.Get(cancleButton).onClick = CancleButtonClick;
        }
        else
        {
            Debug.Log("err button is null");
        }
        GameObject buyButton = GameObject.Find("BuyBtn");
        if (buyButton != null)
        {
            UIEventListener.Get(buyButton).onClick = BuyButtonClick;
        }
        else
        {
            Debug.Log("err button is null");
        }
        GameObject cancleBuyButton = GameObject.Find("CancleBuyBtn");
        if (cancleBuyButton != null)
        {
            UIEventListener.Get(cancleBuyButton).onClick = CancleBuyButtonClick;
        }
        else
        {
            Debug.Log("err button is null");
        }
    }

    void Update ()
    {
        // Android's back key arrives as KeyCode.Escape and returns to the style selection scene,
        // like BackButtonClick.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("LevelMain");
        }
        if (fading)
        {
            // Color.Lerp clamps its factor to 0..1. For example, one second in the factor is 0.5,
            // so an alpha of 1 becomes 0.5.
            Show.color = Color.Lerp(originalColor, transparentColor, (Time.time - startFadingTime) * fadingSpeed);
            //当文字的 alpha<2, 重置色彩以确保 alpha完全被置为0。
            if (Show.color.a < 2f / 255f)
            {

                // Snapping to transparentColor makes the fade end at exactly alpha 0.
                Show.color = transparentColor;
                //重置开始渐变时间用于循环
                startFadingTime = 0;
                // Clearing the flag stops Update from rewriting Show.color every frame after the
                // fade.
                fading = false;
            }
        }
    }

    public void BackButtonClick(GameObject button)
    {
        AudioControl.DPlaySoundInstance("Click 1");
        SceneManager.LoadScene("LevelMain");
    }

    /// <summary>
    /// Deletes the custom picture file named by currentPuzzlePicName, the card clicked last, then
    /// rebuilds the grid.
    /// </summary>
    public void ConfirmButtonClick(GameObject button)
    {
        AudioControl.DPlaySoundInstance("Click 1");
        if (File.Exists(Application.persistentDataPath + "/" + MyClass.currentPuzzlePicName + ".jpg"))
        {
            try
            {
                File.Delete(Application.persistentDataPath + "/" + MyClass.currentPuzzlePicName + ".jpg");
                // Each later file is renamed down by one so the indices stay contiguous, because
                // init stops loading at the first missing number. For example, deleting 2.jpg from
                // 0..4 moves 3.jpg to 2.jpg and 4.jpg to 3.jpg.
                for (int i = int.Parse(MyClass.currentPuzzlePicName) + 1; File.Exists(Application.persistentDataPath + "/" + i + ".jpg"); i++)
                {
                    File.Move(Application.persistentDataPath + "/" + i + ".jpg", Application.persistentDataPath + "/" + (i - 1) + ".jpg");
                }
            }
            catch (IOException e)
            {
                // The error is only logged, and the grid is still rebuilt from whatever files
                // remain.
                Debug.Log(e.ToString());

            }
            // init ends by moving the view by minus cellWidth times the same index, so this move
            // cancels that one and the view stays put. For index 2 the shifts are +2 and then -2
            // cell widths.
            scrollview.MoveRelative(new Vector3(basicGrid.cellWidth * int.Parse(MyClass.currentPuzzlePicName), 0, 0));
            init();
        }
        // The dialog closes whether or not the file existed.
        dialogDelPic.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
    }
    public void CancleButtonClick(GameObject button)
    {
        AudioControl.DPlaySoundInstance("Click 1");
        dialogDelPic.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
    }
    public void BuyButtonClick(GameObject button)
    {
        AudioControl.DPlaySoundInstance("Click 1");

        // Gets the running Android activity through Unity's player class and calls its doPay
        // method with a fixed string argument.
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("doPay", "111");
    }
    public void CancleBuyButtonClick(GameObject button)
    {
        AudioControl.DPlaySoundInstance("Click 1");
        // Only hides the buy dialog and changes no membership state.
        dialogBuy.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Set by the first drag step past MyClass.dragLength and cleared on drag end, so each drag
    /// plays at most one direction sound.
    /// </summary>
    private bool dragFlag = false;

    /// <summary>
    /// A card counts as selected only when its world x is within 0.3 of the center. For preset
    /// styles a card opens only if its index is at most the saved level: with level 2, cards 0 to 2
    /// open and card 3 only plays the click sound. Custom pictures always open.
    /// </summary>
    void GridPictureClickBt(GameObject button)
    {
        //Math.Abs() 绝对值
        if (Math.Abs(button.transform.position.x) < 0.3)
        {
            //为保证点击后音效能完全播放，不打断播放
            AudioControl.DPlaySoundInstance("Click 1");
            //如果点击的当前拼图进度小于等于存档判断即当前状态下允许制作所点击的拼图
            if (int.Parse(button.name) <= MyClass.currentPuzzleLevel && MyClass.currentPuzzleStyle != PuzzleStyle.custom)
            {
                //传值到下个界面
                MyClass.currentPuzzlePicName = button.name;
                if (Application.platform == RuntimePlatform.Android)
                {
                }
                SceneManager.LoadScene("LoadSlider");
            }
            else if (MyClass.currentPuzzleStyle == PuzzleStyle.custom)
            {
                MyClass.currentPuzzlePicName = (button.name);
                if (Application.platform == RuntimePlatform.Android)
                {
                }
                SceneManager.LoadScene("LoadSlider");
            }
        }
        else if (button.transform.position.x < 0)
        {
            // An off-center card plays the sound named after the side it sits on.
            AudioControl.DPlaySoundInstance("left", false, false);
        }
        else
        {
            AudioControl.DPlaySoundInstance("right", false, false);

        }



    }
    /// <summary>
    /// Handles the add card, which init names picCount + 1. Name "1" means no custom pictures exist
    /// yet, and it opens the add dialog even for non-members. Any other name opens the buy dialog
    /// for non-members. For members, "7" means six pictures exist, so it shows the fading limit
    /// notice instead of a dialog.
    /// </summary>
    void AddPictureClickBt(GameObject button)
    {
        if (Math.Abs(button.transform.position.x) < 0.3)
        {
            AudioControl.DPlaySoundInstance("Click 1");
            // Stored even when no add dialog follows, because message later parses this name to
            // offset the scroll.
            MyClass.currentPuzzlePicName = (button.name);
            if (!button.name.Equals("1") && !MyClass.memberFlag)
            {
                dialogBuy.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);
            }
            else if (button.name.Equals("7"))
            {
                // Restarts the fade at full opacity from the current time, even if a fade is
                // already running.
                Show.color = originalColor;
                startFadingTime = Time.time;
                fading = true;
            }
            else
            {
                dialogAddPic.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic);
            }
            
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
    //拖动
    void GridPictureDrag(GameObject button, Vector2 delta)
    {

        // A positive x delta past MyClass.dragLength plays "left" and a negative one plays
        // "right". dragFlag lets only the first qualifying step of a drag make a sound.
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
    /// Re-arms the drag sound for the next gesture.
    /// </summary>
    void GridPictureDragEnd(GameObject button)
    {
        dragFlag = false;
    }
    /// <summary>
    /// Renames a file, given relative to persistentDataPath, to the next free index,
    /// MyClass.picNum, which init set to the count of contiguous custom pictures. For example, with
    /// 0.jpg to 2.jpg present the file becomes 3.jpg. A missing file does nothing.
    /// </summary>
    void message(string str)
    {
        try
        {
            if (File.Exists(Application.persistentDataPath + "/" + str))
            {
                File.Move(Application.persistentDataPath + "/" + str, Application.persistentDataPath + "/" + MyClass.picNum + ".jpg");
                // The near-zero duration hides the add dialog almost at once.
                dialogAddPic.DOScale(Vector3.zero, 0.001f);
                // Cancels init's final scroll move so the view keeps its position, as in
                // ConfirmButtonClick.
                scrollview.MoveRelative(new Vector3(basicGrid.cellWidth * int.Parse(MyClass.currentPuzzlePicName), 0, 0));
                init();
            }
        }
        catch (IOException e)
        {
            Debug.Log("IOException" + e.ToString());

        }
    }

    /// <summary>
    /// Clears the grid and recreates its cards, then scrolls so the card with index
    /// currentPuzzlePicName is centered. Each card is named by its index, placed 600 units apart
    /// and given the click and drag handlers, and the grid is told to reposition. MyClass.picNum
    /// ends as the number of picture cards, not counting the add card.
    /// </summary>
    public void init()
    {
        Resources.UnloadUnusedAssets();
        for (int i = 0; i < basicGrid.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so the old cards are gone before the
            // next frame renders.
            Destroy(basicGrid.transform.GetChild(i).gameObject);
        }

        int picCount = 0;
        //int picCount中该模式有多少张图片
        if (MyClass.currentPuzzleStyle != PuzzleStyle.custom)
        {
            //Resources加载该路径下的图片 "/" + picCount
            Texture2D lockTexture = Resources.Load<Texture2D>("lock");
            // Preset pictures load from Resources as "<style number>/<index>", starting at 0 and
            // stopping at the first missing one, so the assets alone set the count.
            while ((tmpTexture = Resources.Load<Texture>((int)MyClass.currentPuzzleStyle + "/" + picCount)) != null)
            {
                // Cards past the saved level show the lock texture. Level 1 keeps cards 0 and 1
                // visible and locks card 2 onward.
                if(picCount > MyClass.currentPuzzleLevel)
                {
                    tmpTexture = lockTexture;
                }
                GameObject item = Instantiate(Resources.Load<GameObject>("Prefab/GridPicture"));
                item.name = picCount + "";
                item.transform.parent = basicGrid.transform;
                item.transform.localPosition = new Vector3(600 * picCount, 0, 0);
                item.transform.localScale = Vector3.one;
                item.transform.Find("backPic").gameObject.GetComponent<MeshRenderer>().material.mainTexture = tmpTexture;
                item.transform.Find("pictureFrame").gameObject.GetComponent<MeshRenderer>().material.mainTexture = tmpTexture;
                UIEventListener.Get(item).onClick = GridPictureClickBt;
                UIEventListener.Get(item).onDrag = GridPictureDrag;
                UIEventListener.Get(item).onDragEnd = GridPictureDragEnd;
                basicGrid.repositionNow = true;
                picCount++;
            }
            MyClass.picNum = picCount;
        }
        else
        {
            //picCount加载制作的拼图并生产相应图片item
            while ((tmpTexture = DownloadSync(Application.persistentDataPath + "/" + picCount + ".jpg")) != null)
            {
                // The loop loads custom pictures from 0.jpg upward and stops at the first missing
                // number, unloading unused assets after each one.
                GameObject item = Instantiate(Resources.Load<GameObject>("Prefab/GridPicture"));
                item.name = picCount + "";
                item.transform.parent = basicGrid.transform;
                item.transform.localPosition = new Vector3(600 * picCount, 0, 0);
                item.transform.localScale = Vector3.one;
                item.transform.Find("backPic").gameObject.GetComponent<MeshRenderer>().material.mainTexture = tmpTexture;
                item.transform.Find("pictureFrame").gameObject.GetComponent<MeshRenderer>().material.mainTexture = tmpTexture;
                UIEventListener.Get(item).onClick = GridPictureClickBt;
                UIEventListener.Get(item).onDrag = GridPictureDrag;
                UIEventListener.Get(item).onDragEnd = GridPictureDragEnd;
                basicGrid.repositionNow = true;
                picCount++;
                Resources.UnloadUnusedAssets();
            }
            MyClass.picNum = picCount;
            // The add card appears only if the style's "custom" texture exists in Resources. It is
            // named and placed at picCount + 1, one past the last picture index.
            if ((tmpTexture = Resources.Load<Texture>((int)MyClass.currentPuzzleStyle + "/custom")) != null)
            {
                GameObject item = Instantiate(Resources.Load<GameObject>("Prefab/AddGridPicture"));
                item.name = (picCount + 1) + "";
                item.transform.parent = basicGrid.transform;
                item.transform.localPosition = new Vector3(600 * (picCount + 1), 0, 0);
                item.transform.localScale = Vector3.one;
                item.transform.Find("backPic").gameObject.GetComponent<MeshRenderer>().material.mainTexture = tmpTexture;
                item.transform.Find("pictureFrame").gameObject.GetComponent<MeshRenderer>().material.mainTexture = tmpTexture;
                if (MyClass.memberFlag)
                {
                    // For members the card's "Texture" child is scaled to zero, which hides it.
                    // payresult does the same after a "true" result.
                    item.transform.Find("Texture").gameObject.transform.localScale = Vector3.zero;
                }
                // The add card gets AddPictureClickBt instead of GridPictureClickBt, so it never
                // starts a puzzle.
                UIEventListener.Get(item).onClick = AddPictureClickBt;
                UIEventListener.Get(item).onDrag = GridPictureDrag;
                UIEventListener.Get(item).onDragEnd = GridPictureDragEnd;
                basicGrid.repositionNow = true;
            }
        }
        // Shifts the view left by one cellWidth per index, so with "0", as the style screen sets
        // it, no shift happens. int.Parse throws if the name is not a number.
        scrollview.MoveRelative(new Vector3(0 - (basicGrid.cellWidth * int.Parse(MyClass.currentPuzzlePicName)), 0f, 0f));
    }

    public static Texture DownloadSync(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        WWW www = new WWW("file://" + path);
        YieldToStop(www);
        if (www == null)
        {
            return null;
        }
        Texture2D texture = new Texture2D(www.texture.width, www.texture.height, TextureFormat.RGB24, false);
        Color[] pixel = www.texture.GetPixels(0, 0, www.texture.width, www.texture.height);
        texture.SetPixels(0, 0, www.texture.width, www.texture.height, pixel);
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// Drains the enumerator on the calling thread, so the caller blocks until the WWW request
    /// reports done.
    /// </summary>
    private static void YieldToStop(WWW www)
    {
        var p = DownloadEnumerator(www);
        while (p.MoveNext())
        {
        }
    }

    /// <summary>
    /// Spins on isDone without yielding, so the whole wait happens inside the first MoveNext.
    /// </summary>
    private static IEnumerator DownloadEnumerator(WWW www)
    {
        while (!www.isDone)
        {
            // wait
        }
        yield return www;
    }
    /// <summary>
    /// Acts only on the string "true". It closes the buy dialog, saves the membership flag, updates
    /// the add dialog's text and hides the "Texture" child of the card named "2", which is the add
    /// card's name when one custom picture exists.
    /// </summary>
    void payresult(String str)
    {
        if (str.Equals("true"))
        {
            dialogBuy.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack);
            PlayerPrefs.SetInt("Member_Flag", 1);
            MyClass.memberFlag = true;
            dialogAddPic.Find("Label").gameObject.GetComponent<UILabel>().text = "通过相册或相机制作拼图";
            basicGrid.transform.Find("2").gameObject.transform.Find("Texture").gameObject.transform.localScale = Vector3.zero;
        }
    }
}

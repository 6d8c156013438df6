using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene controller reached through the static Instance; all puzzle input, layout, timing and
/// progress saving for the scene happen in this component.
/// </summary>
public class PuzzleController : MonoBehaviour
{
    //单例
    public static PuzzleController Instance { get; private set; }

    /// <summary>
    /// Timer and sentinel: 0 asks Update to start the intro clock on the next frame, 1 means the
    /// intro has been scheduled, and any other value is the Time.time at which the intro clock
    /// started.
    /// </summary>
    private float startTime;
    /// <summary>
    /// Same sentinel scheme as startTime, for the 7.5 s countdown that unlocks the pieces; it is
    /// only restarted in the frame where startTime is found to be 0.
    /// </summary>
    private float unlockStartTime;
    /// <summary>
    /// Scratch copy of Time.time, shared by the two timer checks in Update.
    /// </summary>
    private float curTime;
    /// <summary>
    /// Parent of every board cell, so moving this one transform slides, drops or shakes the whole
    /// board.
    /// </summary>
    public Transform bgTilePool;
    /// <summary>
    /// Sprite faded to full opacity on a win and back to transparent when the next or number button
    /// is pressed.
    /// </summary>
    public Transform xrayBg;
    /// <summary>
    /// Scaled from zero to one after a win and shrunk back to zero when a button restarts the
    /// puzzle.
    /// </summary>
    public UIButton nextBtn;
    /// <summary>
    /// Its UITexture shows the image resource named after the current grid size, such as "3" for a
    /// 3×3 grid.
    /// </summary>
    public UIButton numBtn;
    /// <summary>
    /// Played on a win and stopped whenever the puzzle is restarted.
    /// </summary>
    public ParticleSystem starParticle;

    /// <summary>
    /// Cropped copy of the current picture, built by SetTmpTexture; every piece and board cell
    /// shows a tiled window into it.
    /// </summary>
    private Texture2D tmpTexture;
    /// <summary>
    /// Blank cover set on unplaced board cells so that the picture underneath stays hidden until a
    /// piece is placed or the prompt button is held.
    /// </summary>
    private Texture whiteTexture;

    //棋子二维数组
    public PuzzleTile[,] tileArray;
    //背景棋子二维数组
    public PuzzleTile[,] bgTileArray;

    //设置背景图的显示
    public GameObject moodBG;
    /// <summary>
    /// Receives the full, uncropped picture, unlike the pieces, which use tmpTexture.
    /// </summary>
    public GameObject pictureFrame;

    //鼠标状态
    private bool moveState = false;
    //记录鼠标移动前的位置
    Vector3 mousePos;
    //当前棋子
    private PuzzleTile curpuzzleTile;

    //动画是否在播放
    public bool isMoving;
    /// <summary>
    /// Keeps one controller per scene; a destroyed UnityEngine.Object compares equal to null, so a
    /// reloaded scene can register its new instance again.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second live controller in the same scene stops here with an exception, leaving the
            // first one as Instance.
            throw new System.Exception();
        }
    }

    // Use this for initialization
    private void Start()
    {
        // A 0.01 s fade to alpha 0 hides the win backdrop almost at once when the scene opens.
        xrayBg.gameObject.GetComponent<SpriteRenderer>().material.DOFade(0, 0.01f);
        // Must run before the numBtn texture and Init below, both of which read
        // MyClass.chessboardSize.
        InitChessboardSize();
        GameObject backBtn = GameObject.Find("BackBtn");
        if (backBtn != null)
        {
            // Each button is looked up by its object name; a missing button is only logged, so the
            // scene still loads without it.
            UIEventListener.Get(backBtn).onClick = BackButtonClick;
        }
        else
        {
            Debug.Log("err button is null");
        }
        GameObject nextButton = GameObject.Find("NextBtn");
        if (nextButton != null)
        {
            UIEventListener.Get(nextButton).onClick = NextButtonClick;
        }
        else
        {
            Debug.Log("err button is null");
        }
        GameObject numButton = GameObject.Find("NumBtn");
        if (numButton != null)
        {
            UIEventListener.Get(numButton).onClick = NumButtonClick;
            // Only the custom style lets the player change the grid size, so the number button is
            // shown for that style alone.
            if (MyClass.currentPuzzleStyle == PuzzleStyle.custom)
            {
                numButton.SetActive(true);
            }
            else
            {
                numButton.SetActive(false);
            }
        }
        else
        {
            Debug.Log("err button is null");
        }
        GameObject promptBtn = GameObject.Find("PromptBtn");
        if (promptBtn != null)
        {
            // onPress fires on both press and release, which lets PromptButtonClick show the
            // picture only while the button is held down.
            UIEventListener.Get(promptBtn).onPress = PromptButtonClick;
        }
        else
        {
            Debug.Log("err button is null");
        }

        // Stops the particles in case the system is set to play on awake, so they appear only on a
        // win.
        starParticle.Stop();

        whiteTexture = Resources.Load<Texture>("white");

        //显示数字按钮的正确图片
        numBtn.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("" + MyClass.chessboardSize);

        // The cropped picture has to exist before Init, because Init copies tmpTexture into every
        // piece material.
        SetTmpTexture();

        Init();
    }

    // Update is called once per frame
    private void Update()
    {

        // On Android the Escape key, which is the back button there, returns to the Level scene at
        // any time.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SceneManager.LoadScene("Level");
            }
        }

        // Init resets startTime to 0; the first frame after that starts both clocks from the
        // current time.
        if (startTime == 0)
        {
            startTime = Time.time;
            unlockStartTime = Time.time;
        }
        // Runs the intro once per Init; setting startTime to 1 at the end keeps it from repeating.
        if (startTime != 1)
        {
            curTime = Time.time;

            //游戏开始和游戏胜利时的棋子摆放
            if (curTime - startTime >= 2f)
            {
                // Both loops read their bounds from tileArray, so bgTileArray must have the same
                // N×N size, which Init guarantees.
                for (int i = 0; i < tileArray.GetLength(0); i++)
                {
                    for (int j = 0; j < tileArray.GetLength(1); j++)
                    {
                        // Random.Range with ints excludes the upper bound, so each piece waits 0,
                        // 0.4, 0.8 or 1.2 s, which staggers the flight of the pieces.
                        float delayTime = Random.Range(0, 4) * 0.4f;
                        // Pieces were created at scale zero; 2 / N makes them board sized for this
                        // moment, for example 0.5 on a 4×4 grid.
                        tileArray[i, j].transform.localScale = (2f / MyClass.chessboardSize) * Vector3.one;
                        // Covers every board cell in white once the 2 s preview of the full
                        // picture is over.
                        bgTileArray[i, j].GetComponent<MeshRenderer>().material.mainTexture = whiteTexture;

                        // Each piece flies with a back ease to a gathering point at y = −1.5 in
                        // the queue column while it shrinks to 0.4 and spins.
                        tileArray[i, j].transform.DOMove(new Vector3(1f * Screen.width / Screen.height - 0.5f - MyClass.concaveScreenOffset, -1.5f, 0), 2f).SetEase(Ease.InBack).SetDelay(delayTime);
                        tileArray[i, j].transform.DOScale(0.4f * Vector3.one, 2f).SetDelay(delayTime);
                        tileArray[i, j].transform.DORotate(new Vector3(180, 180, 180), 2f).SetDelay(delayTime);
                        // A rotation of 180° about each axis composes to no rotation, so this
                        // near-instant tween at 3.5 s leaves each piece unrotated, and the drag
                        // code's self-space Translate then moves along world axes.
                        tileArray[i, j].transform.DORotate(new Vector3(-180, -180, -180), 0.001f).SetDelay(3.5f);
                        // Queue slot for a shuffled index: y = 0.3 − 0.4 × index, so index 0 sits
                        // at 0.3 and index 3 at −0.9.
                        tileArray[i, j].transform.DOMove(new Vector2(1f * Screen.width / Screen.height - 0.5f - MyClass.concaveScreenOffset, -tileArray[i, j].index * 0.4f + 0.3f), 2f).SetEase(Ease.OutBounce).SetDelay(3.5f);
                    }
                }
                startTime = 1;
            }
        }


        // Separate countdown, because the pieces stay locked until 7.5 s, after the 2 s wait plus
        // the up to 1.2 s delay plus the 3.5 s second move have played out.
        if (unlockStartTime != 1)
        {
            curTime = Time.time;

            if (curTime - unlockStartTime >= 7.5)
            {
                for (int i = 0; i < tileArray.GetLength(0); i++)
                {
                    for (int j = 0; j < tileArray.GetLength(1); j++)
                    {
                        // Init created every piece with completeFlag true, which the drag code
                        // treats as placed; clearing it here is what makes the pieces draggable.
                        tileArray[i, j].completeFlag = false;
                    }
                }
                unlockStartTime = 1;
                // Clears isMoving as well.
                unLock();
            }
        }


        //鼠标左键按下
        if ((Input.GetMouseButtonDown(0)) && MyClass.currentGameState == GameState.Playing)
        {
            // A 3D raycast, so only objects with 3D colliders can be picked.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // Anything whose collider name contains "Tile" counts as a hit, and the PuzzleTile
                // component is taken from that object.
                if (hit.collider.name.Contains("Tile"))
                {
                    curpuzzleTile = hit.collider.transform.GetComponent<PuzzleTile>();
                    // Pieces that are already placed, or still locked by the intro, set the
                    // selection to null so that the drag and drop branches below ignore them.
                    if (!curpuzzleTile.completeFlag)
                    {
                        AudioControl.DPlaySoundInstance("tapon");
                        mousePos = Input.mousePosition;
                        // Lift offset on pickup: z −1 brings the piece forward, and x and y shift
                        // by a size-based amount; for N = 3 that is x −1/6 ≈ −0.167 and y −0.2/6 ≈
                        // −0.033, while N = 5 uses only y +0.2/25 = 0.008.
                        if (MyClass.chessboardSize == 5)
                        {
                            curpuzzleTile.transform.DOBlendableMoveBy(new Vector3(0, 0.2f / (MyClass.chessboardSize * MyClass.chessboardSize), -1), 0.2f);
                        }
                        else
                        {
                            curpuzzleTile.transform.DOBlendableMoveBy(new Vector3(-1f / (MyClass.chessboardSize * (MyClass.chessboardSize - 1)), -0.2f / (MyClass.chessboardSize * (MyClass.chessboardSize - 1)), -1), 0.2f);
                        }
                        // DOBlendableMoveBy adds this offset on top of any move tween still
                        // running, so picking a piece up mid-animation does not cancel that
                        // movement.
                        curpuzzleTile.transform.DOScale((2f / MyClass.chessboardSize) * Vector3.one, 0.2f);
                    }
                    else
                    {
                        // Clearing the selection here also stops a later mouse-up from acting on a
                        // placed piece.
                        curpuzzleTile = null;
                    }
                }
            }
        }
        //鼠标左键按下并且移动
        if ((Input.GetMouseButton(0)) && curpuzzleTile != null && MyClass.currentGameState == GameState.Playing && !curpuzzleTile.completeFlag)
        {
            // World-space change since the last frame, because mousePos is updated after every
            // step.
            Vector3 moveAmount = Camera.main.ScreenToWorldPoint(Input.mousePosition) - Camera.main.ScreenToWorldPoint(mousePos);
            //经过测试，z轴要设置为0，不然将会是负数导致物体飞向镜头。
            moveAmount.z = 0;
            // Moves the piece directly each frame rather than by tween, so it follows the pointer
            // without lag.
            curpuzzleTile.transform.Translate(moveAmount);
            // Stores this frame's pointer position as the base for the next frame's delta.
            mousePos = Input.mousePosition;
        }
        //鼠标左键抬起
        if ((Input.GetMouseButtonUp(0)) && curpuzzleTile != null && MyClass.currentGameState == GameState.Playing)
        {
            // Undoes the z −1 lift from pickup before the drop position is measured.
            curpuzzleTile.transform.Translate(new Vector3(0, 0, 1));
            // Assigning to a Vector2 drops z, so the snap test below uses only x and y.
            Vector2 curPos = curpuzzleTile.transform.position;

            // Snap tolerance shrinks with the grid, for example leastLength / 4 on a 4×4 grid, so
            // smaller pieces need a more precise drop.
            if ((curpuzzleTile.RightPos - curPos).magnitude < MyClass.leastLength / MyClass.chessboardSize)
            {
                AudioControl.DPlaySoundInstance("match");
                // Pauses tweens still running on this piece, such as the pickup lift or scale, so
                // they cannot move it after it snaps.
                curpuzzleTile.transform.DOPause();

                curpuzzleTile.SetTileRightPos();
                // The placed piece is hidden at scale zero; the board cell below it shows that
                // part of the picture from here on.
                curpuzzleTile.transform.localScale = Vector3.zero;
                // Puts the picture back on the matching board cell, addressed by the piece's
                // columnIndex and rowIndex.
                bgTileArray[curpuzzleTile.columnIndex, curpuzzleTile.rowIndex].GetComponent<MeshRenderer>().material.mainTexture = tmpTexture;
                // Closes the gap in the queue: every unplaced piece behind the dropped one moves
                // up one slot, so indices 4 and 5 behind a placed index 3 become 3 and 4 and move
                // up by 0.4.
                for (int i = 0; i < tileArray.GetLength(0); i++)
                {
                    for (int j = 0; j < tileArray.GetLength(1); j++)
                    {
                        if (tileArray[i, j].index > curpuzzleTile.index && !tileArray[i, j].completeFlag)
                        {
                            tileArray[i, j].index--;
                            tileArray[i, j].transform.DOMove(new Vector2(1f * Screen.width / Screen.height - 0.5f - MyClass.concaveScreenOffset, -tileArray[i, j].index * 0.4f + 0.3f), 0.3f);
                        }

                    }
                }
                // The two Y tweens start together, one toward −0.1 and one back to 0 with a bounce
                // ease, which shakes the board on every match.
                bgTilePool.DOMoveY(-0.1f, 0.2f);
                bgTilePool.DOMoveY(0, 0.6f).SetEase(Ease.OutBounce);
                // Ends this drag so the next frames do not move the placed piece.
                curpuzzleTile = null;

                // Checked only after a successful snap, because that is the only place a piece
                // becomes placed.
                if (GameWinJudgement())
                {
                    AudioControl.DPlaySoundInstance("Cheer");
                    // Marked busy until the next button has finished appearing; unLock then clears
                    // the flag.
                    isMoving = true;
                    starParticle.Play();
                    xrayBg.gameObject.GetComponent<SpriteRenderer>().material.DOFade(1, 1);
                    // The next button appears after a 2.5 s delay and a 1.5 s OutBack scale;
                    // unLock runs when that scale ends.
                    nextBtn.transform.DOScale(Vector3.one, 1.5f).SetEase(Ease.OutBack).SetDelay(2.5f).onComplete = unLock;
                    // Turns on the NGUI TweenScale on the button; NumButtonClick and
                    // NextButtonClick turn it off again.
                    nextBtn.GetComponent<TweenScale>().enabled = true;

                    // Progress rule: finishing the current level's picture raises the level by
                    // one, and finishing a later picture sets the level just past it; for a level
                    // of 4, picture "4" gives 5, "7" gives 8 and "2" leaves 4. The result is saved
                    // per style.
                    if (int.Parse(MyClass.currentPuzzlePicName) == MyClass.currentPuzzleLevel)
                    {
                        MyClass.currentPuzzleLevel += 1;
                        PlayerPrefs.SetInt("CurrentPuzzleLevel" + MyClass.currentPuzzleStyle, MyClass.currentPuzzleLevel);
                    }
                    else if (int.Parse(MyClass.currentPuzzlePicName) > MyClass.currentPuzzleLevel)
                    {
                        MyClass.currentPuzzleLevel = int.Parse(MyClass.currentPuzzlePicName) + 1;
                        PlayerPrefs.SetInt("CurrentPuzzleLevel" + MyClass.currentPuzzleStyle, MyClass.currentPuzzleLevel);
                    }
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        // Delayed by 0.1 s through Invoke; the ad call is made only on Android
                        // builds.
                        Invoke("ShowAD", 0.1f);
                    }
                }
            }
            else
            {
                // A drop outside the tolerance sends the piece back to its queue slot at the queue
                // scale of 0.4.
                AudioControl.DPlaySoundInstance("cancle");
                curpuzzleTile.transform.DOScale(0.4f * Vector3.one, 0.3f);
                curpuzzleTile.transform.DOMove(new Vector2(1f * Screen.width / Screen.height - 0.5f - MyClass.concaveScreenOffset, -curpuzzleTile.index * 0.4f + 0.3f), 0.3f).SetEase(Ease.OutCubic);
                curpuzzleTile = null;
            }
        }
    }

    /// <summary>
    /// Asks every piece to refresh its own current position; the work is done inside PuzzleTile.
    /// </summary>
    public void RefreshAll()
    {
        for (int i = 0; i < tileArray.GetLength(0); i++)
        {
            for (int j = 0; j < tileArray.GetLength(1); j++)
            {
                tileArray[i, j].RefreshTileCurrentPos();
            }
        }
    }

    /// <summary>
    /// Note the argument order: the column loop index j is passed first and the row index i second,
    /// the same order CreateBG uses for the board cells.
    /// </summary>
    public void RecordAll()
    {
        for (int i = 0; i < tileArray.GetLength(0); i++)
        {
            for (int j = 0; j < tileArray.GetLength(1); j++)
            {
                // Gives each piece its correct board position from its grid cell before the
                // shuffle, so the shuffle only changes queue order and never a piece's target.
                tileArray[i, j].RecordTileRightPos(j, i);
                tileArray[i, j].SetTileStartPos();
            }
        }
    }

    /// <summary>
    /// Shuffles only the index fields, which set the queue order, by swapping each cell's index
    /// with that of a randomly chosen cell; swapping keeps the set of index values, so each queue
    /// slot still holds exactly one piece.
    /// </summary>
    void TileRandomize()
    {
        for (int i = 0; i < tileArray.GetLength(0); i++)
        {
            for (int j = 0; j < tileArray.GetLength(1); j++)
            {
                // Picks a flat cell number in 0 to N² − 1, since the integer upper bound is
                // excluded.
                int ran = Random.Range(0, MyClass.chessboardSize * MyClass.chessboardSize);

                // Splits the flat number into a row and a column; for N = 3, ran = 7 gives row 2
                // and column 1.
                int rowIndex = ran / MyClass.chessboardSize;
                int columnIndex = ran - rowIndex * MyClass.chessboardSize;

                int temp = tileArray[rowIndex, columnIndex].index;
                tileArray[rowIndex, columnIndex].index = tileArray[i, j].index;
                tileArray[i, j].index = temp;
            }
        }
    }




    void MoveTile(KeyCode targetKey)
    {
        switch (targetKey)
        {
            case KeyCode.UpArrow:

                break;
            case KeyCode.DownArrow:

                break;
            case KeyCode.LeftArrow:

                break;
            case KeyCode.RightArrow:

                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Returns false at the first piece still unplaced and true only when every piece's
    /// completeFlag is set.
    /// </summary>
    bool GameWinJudgement()
    {
        for (int i = 0; i < tileArray.GetLength(0); i++)
        {
            for (int j = 0; j < tileArray.GetLength(1); j++)
            {
                if (!tileArray[i, j].completeFlag)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Swaps the two references passed in, not the objects they point to.
    /// </summary>
    void TileExchange(ref PuzzleTile a, ref PuzzleTile b)
    {
        PuzzleTile temp = a;
        a = b;
        b = temp;
    }

    /// <summary>
    /// Builds the board of N×N background cells under bgTilePool, each showing its share of the
    /// picture, and slides the whole board down into place.
    /// </summary>
    public void CreateBG()
    {
        // Width of one cell as a fraction of the texture, for example 0.25 on a 4×4 grid.
        float scale = 1f / MyClass.chessboardSize;

        for (int i = 0; i < bgTileArray.GetLength(0); i++)
        {
            for (int j = 0; j < bgTileArray.GetLength(1); j++)
            {
                GameObject go;
                // The prefab is chosen from the cell's grid size and position, so corner, edge and
                // inner cells get their own shapes; the 2, 3 and 4 branches each handle their own
                // size and the final branch covers the 5×5 grid.
                if (MyClass.chessboardSize == 2)
                {
                    if (j == 0 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGLB"));
                    }
                    else if (j == 0 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGTL"));
                    }
                    else if (j == 1 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGRB"));
                    }
                    else
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGTR"));
                    }
                }
                else if (MyClass.chessboardSize == 3)
                {
                    if (j == 0 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGLB2"));
                    }
                    else if (j == 0 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGL2"));
                    }
                    else if (j == 0 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGTL"));
                    }
                    else if (j == 1 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGB2"));
                    }
                    else if (j == 1 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI2"));
                    }
                    else if (j == 1 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGT1"));
                    }
                    else if (j == 2 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGRB2"));
                    }
                    else if (j == 2 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGR1"));
                    }
                    else if (j == 2 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGTR2"));
                    }
                    else
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGTR"));
                    }
                }
                else if (MyClass.chessboardSize == 4)
                {
                    if (j == 0 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGLB"));
                    }
                    else if (j == 0 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGL1"));
                    }

                    else if (j == 0 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGL2"));
                    }
                    else if (j == 0 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGTL"));
                    }

                    else if (j == 1 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGB1"));
                    }
                    else if (j == 1 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGT1"));
                    }
                    else if (j == 1 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI1"));
                    }
                    else if (j == 1 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI2"));
                    }


                    else if (j == 2 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGB2"));
                    }
                    else if (j == 2 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI2"));
                    }
                    else if (j == 2 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI1"));
                    }
                    else if (j == 2 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGT2"));
                    }


                    else if (j == 3 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGRB"));
                    }
                    else if (j == 3 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGR1"));
                    }
                    else if (j == 3 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGR2"));
                    }
                    else if (j == 3 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGTR"));
                    }

                    else
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGTR"));
                    }
                }
                else
                {
                    if (j == 0 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGLB2"));
                    }
                    else if (j == 0 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGL2"));
                    }
                    else if (j == 0 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGL1"));
                    }
                    else if (j == 0 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGL2"));
                    }
                    else if (j == 0 && i == 4)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGTL"));
                    }

                    else if (j == 1 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGB2"));
                    }
                    else if (j == 1 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI2"));
                    }
                    else if (j == 1 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI1"));
                    }
                    else if (j == 1 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI2"));
                    }
                    else if (j == 1 && i == 4)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGT1"));
                    }

                    else if (j == 2 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGB1"));
                    }
                    else if (j == 2 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI1"));
                    }
                    else if (j == 2 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI2"));
                    }
                    else if (j == 2 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI1"));
                    }
                    else if (j == 2 && i == 4)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGT2"));
                    }

                    else if (j == 3 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGB2"));
                    }
                    else if (j == 3 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI2"));
                    }
                    else if (j == 3 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI1"));
                    }
                    else if (j == 3 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGI2"));
                    }
                    else if (j == 3 && i == 4)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGT1"));
                    }
                    else if (j == 4 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGRB2"));
                    }
                    else if (j == 4 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGR1"));
                    }
                    else if (j == 4 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGR2"));
                    }
                    else if (j == 4 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGR1"));
                    }
                    else if (j == 4 && i == 4)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGTR2"));
                    }

                    else
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/BGTR"));
                    }
                }

                bgTileArray[i, j] = go.GetComponent<PuzzleTile>();
                // The name follows N × i + j, for example "BGTile7" for row 1 and column 3 on a
                // 4×4 grid; Init finds and destroys old cells by these names.
                bgTileArray[i, j].name = "BGTile" + (MyClass.chessboardSize * i + j);
                bgTileArray[i, j].tile = go;
                // Board cells are never marked placed; GameWinJudgement checks only the pieces.
                bgTileArray[i, j].completeFlag = false;
                // Same 2 / N scale that Update gives the pieces during the intro, so pieces and
                // cells match in size.
                bgTileArray[i, j].transform.localScale = (2f / MyClass.chessboardSize) * Vector3.one;

                //设置对象的父对象，当父对象移动时，对象跟随父对象移动
                bgTileArray[i, j].transform.SetParent(bgTilePool);

                bgTileArray[i, j].GetComponent<MeshRenderer>().material.mainTexture = tmpTexture;
                // Tiling of 1/N shows a single cell's share of the picture.
                bgTileArray[i, j].GetComponent<MeshRenderer>().material.mainTextureScale = scale * Vector2.one;
                // The offset selects that share; for N = 4, row 1 and column 2 give an offset of
                // (0.5, 0.25), so the cell covers u 0.5 to 0.75 and v 0.25 to 0.5.
                bgTileArray[i, j].GetComponent<MeshRenderer>().material.mainTextureOffset = scale * new Vector2(j, i);

                bgTileArray[i, j].SetTileCurrentIndex(i, j);
                // Uses the same (j, i) order as RecordAll, so each cell's correct position lines
                // up with the piece for the same grid cell.
                bgTileArray[i, j].RecordTileRightPos(j, i);
                bgTileArray[i, j].SetTileRightPos();

                // Shifts each cell 0.8 along z from where it was placed, keeping the board on a
                // different depth from the pieces.
                bgTileArray[i, j].transform.Translate(new Vector3(0, 0, 0.8f));
            }
        }
        // The board starts 3 units up and eases down over 1.5 s.
        bgTilePool.transform.position = new Vector3(0, 3, 0);
        bgTilePool.transform.DOMove(Vector3.zero, 1.5f).SetEase(Ease.OutExpo);
    }

    /// <summary>
    /// Leaves the puzzle for the Level scene, the same destination as the Android back key.
    /// </summary>
    public void BackButtonClick(GameObject button)
    {
        AudioControl.DPlaySoundInstance("Click 1", false, true, 1f, 1f);
        SceneManager.LoadScene("Level");
    }

    /// <summary>
    /// Cycles the custom grid size: it clears the win effects, slides the board up and the pieces
    /// down out of view, then calls Init when the board tween ends.
    /// </summary>
    public void NumButtonClick(GameObject button)
    {
        AudioControl.DPlaySoundInstance("Click 1");

        starParticle.Stop();
        xrayBg.gameObject.GetComponent<SpriteRenderer>().material.DOFade(0, 1);

        nextBtn.transform.DOPause();
        nextBtn.transform.DOScale(Vector3.zero, 1).SetEase(Ease.InBack);
        nextBtn.GetComponent<TweenScale>().enabled = false;

        bgTilePool.transform.DOPause();
        // Init runs from this tween's callback, after the size below has already been changed, so
        // the rebuild uses the new size.
        bgTilePool.transform.DOMove(new Vector3(0, 3, 0), 1.5f).SetEase(Ease.InExpo).onComplete = Init;

        for (int i = 0; i < tileArray.GetLength(0); i++)
        {
            for (int j = 0; j < tileArray.GetLength(1); j++)
            {
                // Each piece moves 2 units below its queue slot, which takes the queue out of view
                // during the transition.
                tileArray[i, j].transform.DOMove(new Vector2(1f * Screen.width / Screen.height - 0.5f - MyClass.concaveScreenOffset, -tileArray[i, j].index * 0.4f + 0.3f - 2f), 1.5f).SetEase(Ease.InExpo);
            }
        }

        // Size cycles 2 → 3 → 4 → 5 → 2.
        MyClass.chessboardSize += 1;
        if (MyClass.chessboardSize == 6)
        {
            MyClass.chessboardSize = 2;
        }
        //更换显示按钮的图片
        numBtn.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("" + MyClass.chessboardSize);

        // Saved under the key that InitChessboardSize reads for the custom style, where a missing
        // value defaults to 3.
        PlayerPrefs.SetInt("chessboard_size", MyClass.chessboardSize);
    }

    /// <summary>
    /// Moves to the next picture: it clears the win effects, advances the picture name, picks that
    /// picture's grid size and runs the board out and back in.
    /// </summary>
    public void NextButtonClick(GameObject button)
    {
        AudioControl.DPlaySoundInstance("Click 1");
        // Lets Unity free the previous picture and any other assets no longer referenced before
        // the new one is loaded.
        Resources.UnloadUnusedAssets();

        isMoving = true;

        starParticle.Stop();
        xrayBg.gameObject.GetComponent<SpriteRenderer>().material.DOFade(0, 1);

        nextBtn.transform.DOPause();
        nextBtn.transform.DOScale(Vector3.zero, 1).SetEase(Ease.InBack);
        nextBtn.GetComponent<TweenScale>().enabled = false;

        // Picture names are integers stored as strings; with picNum 12, "11" becomes "12", which
        // then wraps to "0".
        MyClass.currentPuzzlePicName = (int.Parse(MyClass.currentPuzzlePicName) + 1).ToString();
        if (MyClass.currentPuzzlePicName.Equals("" + MyClass.picNum))
        {
            MyClass.currentPuzzlePicName = "0";
        }


        // Runs now, before the rebuild, so that the tween callback below already sees the grid
        // size for the new picture.
        InitChessboardSize();
        // After 1.5 s the board is off screen and ResetTmpTexture loads the new picture and
        // rebuilds.
        bgTilePool.transform.DOMove(new Vector3(0, 3, 0), 1.5f).SetEase(Ease.InExpo).onComplete = ResetTmpTexture;
        // The delayed tween brings the board back over the next 1.5 s and clears isMoving when it
        // ends.
        bgTilePool.transform.DOMove(Vector3.zero, 1.5f).SetEase(Ease.OutExpo).SetDelay(1.5f).onComplete = unLock;

    }

    /// <summary>
    /// Holding the button reveals the picture on every board cell whose piece is not yet placed,
    /// and releasing it covers those cells again.
    /// </summary>
    public void PromptButtonClick(GameObject button, bool isPressed)
    {
        // This if has no braces, so it governs only the sound choice below; the loop after it runs
        // on both press and release.
        if (isPressed)
            if (MyClass.currentPuzzleStyle == PuzzleStyle.hanzi)
            {
                // For this style the sound played is the resource named after the picture itself,
                // with its own parameters.
                AudioControl.DPlaySoundInstance(MyClass.currentPuzzlePicName, false, false, 1.1f, 0.9f);
            }
            else
            {
                AudioControl.DPlaySoundInstance("Click 1");
            }

        for (int i = 0; i < tileArray.GetLength(0); i++)
        {
            for (int j = 0; j < tileArray.GetLength(1); j++)
            {
                // Placed pieces are skipped, so their cells keep showing the picture after
                // release.
                if (!tileArray[i, j].completeFlag)
                {
                    if (isPressed)
                    {
                        bgTileArray[i, j].GetComponent<MeshRenderer>().material.mainTexture = tmpTexture;
                    }
                    else
                    {
                        bgTileArray[i, j].GetComponent<MeshRenderer>().material.mainTexture = whiteTexture;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads the current picture, crops 1/22 of its width and height from each side into
    /// tmpTexture, and puts the uncropped picture on pictureFrame.
    /// </summary>
    void SetTmpTexture()
    {
        Texture2D tex;

        if (MyClass.currentPuzzleStyle == PuzzleStyle.custom)
        {
            // Custom pictures are read from persistentDataPath as "<name>.jpg"; the other styles
            // load "<style number>/<name>" from Resources.
            tex = (Texture2D)LevelControll.DownloadSync(Application.persistentDataPath + "/" + MyClass.currentPuzzlePicName + ".jpg");
        }
        else
        {
            tex = Resources.Load<Texture2D>("" + (int)MyClass.currentPuzzleStyle + "/" + MyClass.currentPuzzlePicName);
        }

        // Keeps 10/11 of each dimension, with integer division; for 1100×880 the crop is 1000×800.
        Texture2D texClip = new Texture2D(tex.width * (11 - 1) / 11, tex.height * (11 - 1) / 11, TextureFormat.ARGB32, false);
        // Starts the copy 1/22 in from the left and bottom, so the crop is centred; for 1100×880
        // that is x 50 and y 40. GetPixels needs the source texture to be readable.
        Color[] cs = tex.GetPixels(tex.width / 22, tex.height / 22, tex.width * (11 - 1) / 11, tex.height * (11 - 1) / 11);
        texClip.SetPixels(0, 0, tex.width * (11 - 1) / 11, tex.height * (11 - 1) / 11, cs);
        // Apply uploads the pixels written by SetPixels to the GPU; without it the new texture
        // would not show them.
        texClip.Apply();

        tmpTexture = texClip;

        pictureFrame.GetComponent<MeshRenderer>().material.mainTexture = tex;
    }

    //每次改变图片的时候刷新，让新图片的正确但摆放能随着棋子同时显示，要不然隔两张图才能显示正确。
    public void ResetTmpTexture()
    {
        // Order matters: Init copies tmpTexture into the new pieces and cells, so the picture must
        // be replaced first.
        SetTmpTexture();
        Init();
    }

    /// <summary>
    /// Rebuilds both grids for the current size and texture, shuffles the queue, and restarts the
    /// intro through startTime = 0.
    /// </summary>
    void Init()
    {
        // Puts the board back at the origin before the cells are rebuilt.
        bgTilePool.transform.position = Vector3.zero;

        GameObject go;
        float scale = 1f / MyClass.chessboardSize;

        //为了解决bug而添加
        for (int i = 0; i < 25; i++)
        {
            // Up to 25 objects of each kind are destroyed by name, which covers the largest 5×5
            // grid; the board-cell lookup uses the path under BGTilePool.
            if (GameObject.Find("BGTilePool/BGTile" + i) != null)
                Destroy(GameObject.Find("BGTilePool/BGTile" + i));
            if (GameObject.Find("Tile" + i) != null)
                Destroy(GameObject.Find("Tile" + i));
        }

        tileArray = null;
        bgTileArray = null;
        // New arrays sized for the current N; the loops in Update, GameWinJudgement and
        // PromptButtonClick take their bounds from these.
        tileArray = new PuzzleTile[MyClass.chessboardSize, MyClass.chessboardSize];
        bgTileArray = new PuzzleTile[MyClass.chessboardSize, MyClass.chessboardSize];

        for (int i = 0; i < tileArray.GetLength(0); i++)
        {
            for (int j = 0; j < tileArray.GetLength(1); j++)
            {
                // Piece prefabs follow the same size-and-position layout as the board-cell prefabs
                // in CreateBG.
                if (MyClass.chessboardSize == 2)
                {
                    if (j == 0 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/LB"));
                    }
                    else if (j == 0 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/TL"));
                    }
                    else if (j == 1 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/RB"));
                    }
                    else
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/TR"));
                    }
                }
                else if (MyClass.chessboardSize == 3)
                {
                    if (j == 0 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/LB2"));
                    }
                    else if (j == 0 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/L2"));
                    }
                    else if (j == 0 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/TL"));
                    }
                    else if (j == 1 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/B2"));
                    }
                    else if (j == 1 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I2"));
                    }
                    else if (j == 1 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/T1"));
                    }
                    else if (j == 2 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/RB2"));
                    }
                    else if (j == 2 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/R1"));
                    }
                    else if (j == 2 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/TR2"));
                    }
                    else
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/TR"));
                    }
                }
                else if (MyClass.chessboardSize == 4)
                {
                    if (j == 0 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/LB"));
                    }
                    else if (j == 0 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/L1"));
                    }
                    else if (j == 0 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/L2"));
                    }
                    else if (j == 0 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/TL"));
                    }
                    else if (j == 1 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/B1"));
                    }
                    else if (j == 1 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/T1"));
                    }
                    else if (j == 1 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I1"));
                    }
                    else if (j == 1 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I2"));
                    }
                    else if (j == 2 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/B2"));
                    }
                    else if (j == 2 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I2"));
                    }
                    else if (j == 2 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I1"));
                    }
                    else if (j == 2 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/T2"));
                    }
                    else if (j == 3 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/RB"));
                    }
                    else if (j == 3 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/R1"));
                    }
                    else if (j == 3 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/R2"));
                    }

                    else if (j == 3 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/TR"));
                    }
                    else
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/TR"));
                    }
                }
                else
                {
                    if (j == 0 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/LB2"));
                    }
                    else if (j == 0 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/L2"));
                    }
                    else if (j == 0 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/L1"));
                    }
                    else if (j == 0 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/L2"));
                    }
                    else if (j == 0 && i == 4)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/TL"));
                    }
                    else if (j == 1 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/B2"));
                    }
                    else if (j == 1 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I2"));
                    }
                    else if (j == 1 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I1"));
                    }
                    else if (j == 1 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I2"));
                    }
                    else if (j == 1 && i == 4)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/T1"));
                    }
                    else if (j == 2 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/B1"));
                    }
                    else if (j == 2 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I1"));
                    }
                    else if (j == 2 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I2"));
                    }
                    else if (j == 2 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I1"));
                    }
                    else if (j == 2 && i == 4)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/T2"));
                    }
                    else if (j == 3 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/B2"));
                    }
                    else if (j == 3 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I2"));
                    }
                    else if (j == 3 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I1"));
                    }
                    else if (j == 3 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/I2"));
                    }
                    else if (j == 3 && i == 4)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/T1"));
                    }
                    else if (j == 4 && i == 0)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/RB2"));
                    }
                    else if (j == 4 && i == 1)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/R1"));
                    }
                    else if (j == 4 && i == 2)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/R2"));
                    }
                    else if (j == 4 && i == 3)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/R1"));
                    }
                    else if (j == 4 && i == 4)
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/TR2"));
                    }

                    else
                    {
                        go = Instantiate(Resources.Load<GameObject>("Prefab/TR"));
                    }
                }



                tileArray[i, j] = go.GetComponent<PuzzleTile>();
                // Named "Tile" + (N × i + j); both the destroy loop above and the raycast filter
                // in Update find pieces by this name.
                tileArray[i, j].name = "Tile" + (MyClass.chessboardSize * i + j);
                tileArray[i, j].tile = go;
                // Starts marked as placed, which locks the piece against dragging until the 7.5 s
                // unlock in Update clears the flag.
                tileArray[i, j].completeFlag = true;
                // Hidden at scale zero until the intro in Update resizes the pieces after 2 s.
                tileArray[i, j].transform.localScale = Vector3.zero;

                tileArray[i, j].GetComponent<MeshRenderer>().material.mainTexture = tmpTexture;
                tileArray[i, j].GetComponent<MeshRenderer>().material.mainTextureScale = scale * Vector2.one;
                // Same tiling and offset as the matching board cell, so a piece shows exactly the
                // part of the picture its cell reveals.
                tileArray[i, j].GetComponent<MeshRenderer>().material.mainTextureOffset = scale * new Vector2(j, i);

                // Stores each piece's grid cell, including its queue index, inside PuzzleTile;
                // TileRandomize shuffles that index next.
                tileArray[i, j].SetTileCurrentIndex(i, j);
            }
        }

        // Correct positions must be recorded before the shuffle; CreateBG then builds the board,
        // and startTime = 0 restarts the timers.
        RecordAll();
        TileRandomize();
        CreateBG();
        startTime = 0;
        // The state becomes Playing at once, but the pieces stay locked through completeFlag until
        // the unlock timer ends.
        MyClass.currentGameState = GameState.Playing;
    }


    /// <summary>
    /// Sets MyClass.chessboardSize from the style and picture number; for styles not listed here
    /// the size is left unchanged.
    /// </summary>
    void InitChessboardSize()
    {
        // int.Parse throws a FormatException if the picture name is not a whole number.
        int curPic = int.Parse(MyClass.currentPuzzlePicName);
        if (MyClass.currentPuzzleStyle == PuzzleStyle.custom)
        {
            // Custom pictures use the saved size that NumButtonClick writes, with 3 as the
            // default.
            MyClass.chessboardSize = PlayerPrefs.GetInt("chessboard_size", 3);
        }
        else if (MyClass.currentPuzzleStyle == PuzzleStyle.dongwu)
        {
            // Bands for this style: pictures 0–1 get 2×2, 2–4 get 3×3, 5–8 get 4×4, and 9 and up
            // get 5×5; any negative number also gets 2×2.
            if (curPic < 2)
            {
                MyClass.chessboardSize = 2;
            }
            else if (2 <= curPic && curPic < 5)
            {
                MyClass.chessboardSize = 3;
            }
            else if (5 <= curPic && curPic < 9)
            {
                MyClass.chessboardSize = 4;
            }
            else
            {
                MyClass.chessboardSize = 5;
            }
        }
        else if (MyClass.currentPuzzleStyle == PuzzleStyle.hanzi)
        {
            // Bands: 0–1 give 2, 2–9 give 3, 10–21 give 4, and 22 and up give 5.
            if (curPic < 2)
            {
                MyClass.chessboardSize = 2;
            }
            else if (2 <= curPic && curPic < 10)
            {
                MyClass.chessboardSize = 3;
            }
            else if (10 <= curPic && curPic < 22)
            {
                MyClass.chessboardSize = 4;
            }
            else
            {
                MyClass.chessboardSize = 5;
            }
        }
        else if (MyClass.currentPuzzleStyle == PuzzleStyle.jiaotongongju)
        {
            // Same bands as the style above: 0–1, 2–9, 10–21, then 22 and up.
            if (curPic < 2)
            {
                MyClass.chessboardSize = 2;
            }
            else if (2 <= curPic && curPic < 10)
            {
                MyClass.chessboardSize = 3;
            }
            else if (10 <= curPic && curPic < 22)
            {
                MyClass.chessboardSize = 4;
            }
            else
            {
                MyClass.chessboardSize = 5;
            }
        }
        else if (MyClass.currentPuzzleStyle == PuzzleStyle.haiyangdongwu)
        {
            // Same bands as the first listed style: 0–1, 2–4, 5–8, then 9 and up.
            if (curPic < 2)
            {
                MyClass.chessboardSize = 2;
            }
            else if (2 <= curPic && curPic < 5)
            {
                MyClass.chessboardSize = 3;
            }
            else if (5 <= curPic && curPic < 9)
            {
                MyClass.chessboardSize = 4;
            }
            else
            {
                MyClass.chessboardSize = 5;
            }
        }
        else if (MyClass.currentPuzzleStyle == PuzzleStyle.zimu)
        {
            // Bands: 0–1 give 2, 2–6 give 3, 7–19 give 4, and 20 and up give 5.
            if (curPic < 2)
            {
                MyClass.chessboardSize = 2;
            }
            else if (2 <= curPic && curPic < 7)
            {
                MyClass.chessboardSize = 3;
            }
            else if (7 <= curPic && curPic < 20)
            {
                MyClass.chessboardSize = 4;
            }
            else
            {
                MyClass.chessboardSize = 5;
            }
        }
    }

    /// <summary>
    /// Clears isMoving; it is used directly as a tween completion callback and is also called when
    /// the pieces are unlocked.
    /// </summary>
    public void unLock()
    {
        isMoving = false;
    }

    /// <summary>
    /// Reaches the current Android activity through UnityPlayer.currentActivity and calls its
    /// showAD method with "puzzle"; this needs the Android player.
    /// </summary>
    void ShowAD()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("showAD", "puzzle");
    }
    /// <summary>
    /// Calls destroyAD and then initAD on the current activity, each with the same string argument.
    /// </summary>
    void InitAD()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("destroyAD", "111");
        jo.Call("initAD", "111");
    }

}

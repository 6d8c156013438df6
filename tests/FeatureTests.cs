/*
 * Each test drives the game through the GameTest helpers and checks only what the game leaves
 * visible. Load picks a category and opens a scene, and Play runs text commands and returns the
 * console lines they print. The assertions then read those lines ("scene:", "sound:", "android:"),
 * saved PlayerPrefs, the MyClass statics, textures, and the scale of each dialog. A dialog counts
 * as shown at scale one and hidden at scale zero.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

//每个功能一个测试，编号同 design 中的列表
public class FeatureTests : GameTest
{
    [Fact]
    public void SplashOpensMenuAfterOneAndAHalfSeconds()
    {
        Load("Loading", PuzzleStyle.custom);
        // The switch to Menu must land after 1.4 seconds of play but by 1.6 seconds.
        Assert.DoesNotContain("scene: Menu", Play("wait 1.4"));
        Assert.Contains("scene: Menu", Play("wait 0.2"));
    }

    [Fact]
    public void CategoryMenuOpensTheCentredCategory()
    {
        Load("LevelMain", PuzzleStyle.custom);
        // Without a drag, clicking GridItem2 only plays a side sound (see
        // ClickSoundOutlivesTheSceneChange). The -600 drag is what brings it to the centre, so
        // that a click then opens it.
        Play("drag GridItem2 -600");
        Assert.Contains("scene: Level", Play("click GridItem2"));
        Assert.Equal(PuzzleStyle.dongwu, MyClass.currentPuzzleStyle);
        // Each way back gets a freshly loaded LevelMain, because the step before it has already
        // left the scene.
        Load("LevelMain", PuzzleStyle.dongwu);
        Assert.Contains("scene: Menu", Play("click BackBtn"));
        Load("LevelMain", PuzzleStyle.dongwu);
        Assert.Contains("scene: Menu", Play("key escape"));
    }

    [Fact]
    public void PictureListLocksPicturesPastTheSavedLevel()
    {
        // The saved level for hanzi is 1, so picture 1 still shows its own texture, picture 2
        // shows the lock texture, and the list has no item named 3.
        PlayerPrefs.SetInt("CurrentPuzzleLevel" + PuzzleStyle.hanzi, 1);
        Load("Level", PuzzleStyle.hanzi);
        Texture lockTexture = Resources.Load<Texture>("lock");
        Assert.NotSame(lockTexture, GameObject.Find("1/backPic").GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Same(lockTexture, GameObject.Find("2/backPic").GetComponent<MeshRenderer>().material.mainTexture);
        Assert.Null(GameObject.Find("3"));
        // Clicking an open picture records its name in MyClass before moving on to the loading
        // bar.
        Assert.Contains("scene: LoadSlider", Play("click 0"));
        Assert.Equal("0", MyClass.currentPuzzlePicName);
        Load("Level", PuzzleStyle.hanzi);
        Assert.Contains("scene: LevelMain", Play("click BackBtn"));
        Load("Level", PuzzleStyle.hanzi);
        Assert.Contains("scene: LevelMain", Play("key escape"));
    }

    [Fact]
    public void OwnPhotoListEndsWithTheAddItem()
    {
        Photos(2);
        Load("Level", PuzzleStyle.custom);
        // With two photos the add item comes third, yet it is named 3, not 2. It sits at x 3.33
        // with its Texture hidden at scale zero.
        Assert.Equal(new[] { "0", "1", "3" }, Items());
        Assert.Equal(3.33f, GameObject.Find("3").transform.position.x, 2);
        Assert.Equal(Vector3.zero, GameObject.Find("3/Texture").transform.localScale);
        Assert.Equal("通过相册或相机制作拼图", Find<UILabel>("DailogAddPicture/Label").text);
        // The add item starts off screen, so the list is dragged first. The dialog is checked
        // after 0.5 seconds, once its opening has had time to finish.
        Play("drag 0 -1200", "click 3", "wait 0.5");
        Assert.Equal(Vector3.one, GameObject.Find("DailogAddPicture").transform.localScale);
    }

    [Fact]
    public void AddedPhotoJoinsTheList()
    {
        Load("Level", PuzzleStyle.custom);
        Play("click 1", "wait 0.5");
        string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "IMG_1.jpg");
        File.Copy(Path.Combine(System.AppContext.BaseDirectory, "Resources", "1/0.png"), file);
        // The photo is stored as 0.jpg, with nothing kept under its source name. The dialog
        // closes, and the list becomes photo 0 followed by the add item, here named 2.
        Play("photo " + file);
        Assert.True(File.Exists(Photo(0)));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "IMG_1.jpg")));
        Assert.Equal(Vector3.zero, GameObject.Find("DailogAddPicture").transform.localScale);
        Assert.Equal(new[] { "0", "2" }, Items());
    }

    [Fact]
    public void DeletingAPhotoMovesTheLaterOnesDown()
    {
        Photos(3);
        // Photos alternate between two sources, so photo 2's bytes differ from photo 1's. Finding
        // them in 1.jpg after the delete proves the file was moved down.
        byte[] last = File.ReadAllBytes(Photo(2));
        // The picture named "1" is the one the delete dialog acts on.
        MyClass.currentPuzzlePicName = "1";
        Load("Level", PuzzleStyle.custom);
        // Cancelling must leave every file in place. Only ConfirmBtn deletes.
        Play("click CancleBtn");
        Assert.True(File.Exists(Photo(2)));
        Play("click ConfirmBtn", "wait 0.5");
        Assert.False(File.Exists(Photo(2)));
        Assert.Equal(last, File.ReadAllBytes(Photo(1)));
        Assert.Equal(new[] { "0", "1", "3" }, Items());
        Assert.Equal(Vector3.zero, GameObject.Find("DailogDelPicture").transform.localScale);
    }

    [Fact]
    public void BuyingUnlocksOnlyOnAPaidResult()
    {
        // A saved Member_Flag of 0 makes this player a non-member, so with one photo the add item
        // (named 2) opens the buy dialog.
        PlayerPrefs.SetInt("Member_Flag", 0);
        Photos(1);
        MyClass.currentPuzzlePicName = "1";
        Load("Level", PuzzleStyle.custom);
        Transform dialog = GameObject.Find("DailogBuy").transform;
        Play("click 2", "wait 0.5");
        Assert.Equal(Vector3.one, dialog.localScale);
        // Pressing buy only prints the pay call. The dialog stays open until a result comes back.
        Assert.Contains("android: doPay 111", Play("click BuyBtn", "wait 1"));
        Assert.Equal(Vector3.one, dialog.localScale);
        Play("click CancleBuyBtn", "wait 0.5");
        Assert.Equal(Vector3.zero, dialog.localScale);
        Play("click 2", "wait 0.5");
        // SendMessage plays the role of the platform answering with a pay result. A "false" answer
        // must change nothing.
        GameObject.Find("LevelControll").SendMessage("payresult", "false");
        Play("wait 1");
        Assert.False(MyClass.memberFlag);
        Assert.Equal(Vector3.one, dialog.localScale);
        GameObject.Find("LevelControll").SendMessage("payresult", "true");
        Play("wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Member_Flag", 0));
        Assert.True(MyClass.memberFlag);
        Assert.Equal(Vector3.zero, dialog.localScale);
        // After a paid result, item 2's Texture is hidden and the add dialog's label is set to its
        // usual text.
        Assert.Equal(Vector3.zero, GameObject.Find("2/Texture").transform.localScale);
        Assert.Equal("通过相册或相机制作拼图", Find<UILabel>("DailogAddPicture/Label").text);
    }

    [Fact]
    public void LoadingBarCountsUpThenOpensPuzzle()
    {
        MyClass.currentPuzzlePicName = "0";
        Load("LoadSlider", PuzzleStyle.dongwu);
        Play("wait 0.5");
        // Half a second in, the bar reads 31%, with the label and the bar value agreeing.
        Assert.Equal("31%", Find<UILabel>("LbPercent").text);
        Assert.Equal(0.31f, Find<UIProgressBar>("ProgressBar").value, 2);
        // The bar reaches 100% by 1.65 seconds, but the Puzzle scene only opens within the next
        // 0.1 seconds.
        Assert.DoesNotContain("scene: Puzzle", Play("wait 1.15"));
        Assert.Equal("100%", Find<UILabel>("LbPercent").text);
        Assert.Contains("scene: Puzzle", Play("wait 0.1"));
    }

    [Fact]
    public void SolvingThePuzzleWinsAndUnlocksTheNextPicture()
    {
        OpenPuzzle(PuzzleStyle.dongwu, "0");
        // Picture 0 of dongwu gives a 2×2 board.
        Assert.Equal(2, PuzzleController.Instance.tileArray.GetLength(0));
        // Pieces are touched only after the 8-second wait; RuleTests shows that an earlier touch
        // is not taken.
        Play("wait 8");
        string output = "";
        foreach (PuzzleTile tile in PuzzleController.Instance.tileArray)
        {
            Assert.DoesNotContain("Cheer", output);
            // Each piece is touched, moved onto the place named BG plus its own name, and let go.
            // It must snap to RightPos with the match sound, and the cheer must not come before
            // the last piece.
            output = Play("touch " + tile.name, "move BG" + tile.name, "lift", "wait 0.5");
            Assert.Contains("sound: match", output);
            Assert.True(tile.completeFlag);
            Assert.Equal(tile.RightPos, (Vector2)tile.transform.position);
        }
        Assert.Contains("sound: Cheer", output);
        Assert.Contains("android: showAD puzzle", output);
        Assert.True(Find<ParticleSystem>("StarParticle").isPlaying);
        // Winning picture 0 raises the saved dongwu level from 0 to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentPuzzleLevel" + PuzzleStyle.dongwu, 0));
        Play("wait 4");
        // NextBtn is expected at full scale 4 seconds after the win.
        Assert.Equal(Vector3.one, GameObject.Find("NextBtn").transform.localScale);
    }

    [Fact]
    public void NextOpensTheNextPictureAndWrapsAfterTheLast()
    {
        OpenPuzzle(PuzzleStyle.dongwu, "1");
        Play("click NextBtn", "wait 2");
        Assert.Equal("2", MyClass.currentPuzzlePicName);
        // Picture 2 gives a 3×3 board, so Tile8 is its ninth and last piece.
        Assert.Equal(3, PuzzleController.Instance.tileArray.GetLength(0));
        Assert.NotNull(GameObject.Find("Tile8"));
        Play("click NextBtn", "wait 2");
        // OpenPuzzle sets picNum to 3, so Next from picture 2 wraps back to 0.
        Assert.Equal("0", MyClass.currentPuzzlePicName);
        Assert.Equal(2, PuzzleController.Instance.tileArray.GetLength(0));
    }

    [Fact]
    public void BoardSizeButtonRebuildsOwnPhotoBoard()
    {
        Photos(1);
        OpenPuzzle(PuzzleStyle.custom, "0");
        // An own-photo board starts at 3×3. NumBtn moves it to 4, saves 4, shows the texture named
        // "4" and rebuilds the board up to Tile15.
        Assert.Equal(3, PuzzleController.Instance.tileArray.GetLength(0));
        Play("click NumBtn", "wait 2");
        Assert.Equal(4, PlayerPrefs.GetInt("chessboard_size", 0));
        Assert.Same(Resources.Load<Texture>("4"), Find<UITexture>("NumBtn").mainTexture);
        Assert.Equal(4, PuzzleController.Instance.tileArray.GetLength(0));
        Assert.NotNull(GameObject.Find("Tile15"));
        OpenPuzzle(PuzzleStyle.dongwu, "0");
        // Category boards have no board-size button.
        Assert.Null(GameObject.Find("NumBtn"));
    }

    [Fact]
    public void HintShowsThePictureWhileHeld()
    {
        OpenPuzzle(PuzzleStyle.hanzi, "1");
        Play("wait 8");
        Material place = PuzzleController.Instance.bgTileArray[0, 0].GetComponent<MeshRenderer>().material;
        Texture white = Resources.Load<Texture>("white");
        // After the wait every place shows the plain white texture. While PromptBtn is held it
        // shows a 40-pixel-wide texture, and it turns white again on release.
        Assert.Same(white, place.mainTexture);
        Assert.Contains("sound: 1", Play("press PromptBtn"));
        Assert.Equal(40, place.mainTexture.width);
        Play("release PromptBtn");
        Assert.Same(white, place.mainTexture);
    }

    [Fact]
    public void BackFromPuzzleOpensTheList()
    {
        OpenPuzzle(PuzzleStyle.dongwu, "0");
        // Both Back and Escape lead from the puzzle to the picture list.
        Assert.Contains("scene: Level", Play("click BackBtn"));
        OpenPuzzle(PuzzleStyle.dongwu, "0");
        Assert.Contains("scene: Level", Play("key escape"));
    }

    [Fact]
    public void ClickSoundOutlivesTheSceneChange()
    {
        Load("LevelMain", PuzzleStyle.custom);
        // The click sound must outlive the scene: the "right" object goes with LevelMain, but
        // "Click 1" keeps playing into Menu and is gone 0.3 seconds later.
        Assert.Contains("sound: right", Play("click GridItem2"));
        Assert.Contains("scene: Menu", Play("click BackBtn"));
        Assert.Null(GameObject.Find("right"));
        Assert.True(Find<AudioSource>("Click 1").isPlaying);
        Play("wait 0.3");
        Assert.Null(GameObject.Find("Click 1"));
    }
}

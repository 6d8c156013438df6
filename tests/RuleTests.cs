/*
 * Tests the rules beneath the features: board size per category and picture, raising the saved
 * level, wrapping of the board-size button, the limits on adding photos, which sounds neighbour
 * taps and drags give, and where a wrongly dropped piece goes. Board size is tested directly by
 * calling the private InitChessboardSize through reflection on a PuzzleController built with new.
 * The other tests load scenes and play commands through GameTest.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

//各功能所依赖的规则、分支和出错路径
public class RuleTests : GameTest
{
    [Fact]
    public void BoardSizeFollowsCategoryAndPictureNumber()
    {
        // Each entry is "category picture size", and for each category the entries come in pairs
        // on both sides of a change. For example, dongwu gives size 2 for picture 1, 3 for
        // pictures 2 to 4, 4 for pictures 5 to 8, and 5 from picture 9. An own photo (custom)
        // starts at 3.
        string[] bounds =
        {
            "dongwu 1 2", "dongwu 2 3", "dongwu 4 3", "dongwu 5 4", "dongwu 8 4", "dongwu 9 5",
            "hanzi 1 2", "hanzi 2 3", "hanzi 9 3", "hanzi 10 4", "hanzi 21 4", "hanzi 22 5",
            "jiaotongongju 1 2", "jiaotongongju 2 3", "jiaotongongju 9 3", "jiaotongongju 10 4", "jiaotongongju 21 4", "jiaotongongju 22 5",
            "haiyangdongwu 1 2", "haiyangdongwu 2 3", "haiyangdongwu 4 3", "haiyangdongwu 5 4", "haiyangdongwu 8 4", "haiyangdongwu 9 5",
            "zimu 1 2", "zimu 2 3", "zimu 6 3", "zimu 7 4", "zimu 19 4", "zimu 20 5",
            "custom 0 3"
        };
        MethodInfo initChessboardSize = typeof(PuzzleController).GetMethod("InitChessboardSize", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (string bound in bounds)
        {
            string[] words = bound.Split(' ');
            MyClass.currentPuzzleStyle = System.Enum.Parse<PuzzleStyle>(words[0]);
            MyClass.currentPuzzlePicName = words[1];
            initChessboardSize.Invoke(new PuzzleController(), null);
            // The result is read from MyClass.chessboardSize, not from the controller instance.
            Assert.True(int.Parse(words[2]) == MyClass.chessboardSize, bound);
        }
        // The loop leaves the category at custom and the picture at 0, so this checks that a saved
        // size of 5 wins for own photos.
        PlayerPrefs.SetInt("chessboard_size", 5);
        initChessboardSize.Invoke(new PuzzleController(), null);
        Assert.Equal(5, MyClass.chessboardSize);
    }

    [Fact]
    public void WinRaisesTheSavedLevelOnlyFromOrPastIt()
    {
        OpenPuzzle(PuzzleStyle.zimu, "2");
        Play("wait 8");
        Solve();
        // Winning zimu picture 2 raises the saved level to 3, which is the picture number plus
        // one.
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentPuzzleLevel" + PuzzleStyle.zimu, 0));
        OpenPuzzle(PuzzleStyle.zimu, "0");
        Play("wait 8");
        // Winning the lower picture 0 afterwards must not lower either the saved or the current
        // level.
        Solve();
        Assert.Equal(3, MyClass.currentPuzzleLevel);
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentPuzzleLevel" + PuzzleStyle.zimu, 0));
    }

    [Fact]
    public void BoardSizeButtonGoesFromFiveBackToTwo()
    {
        Photos(1);
        PlayerPrefs.SetInt("chessboard_size", 5);
        OpenPuzzle(PuzzleStyle.custom, "0");
        Play("click NumBtn", "wait 2");
        // The board-size button wraps from 5 back to 2, and the board is rebuilt at 2×2.
        Assert.Equal(2, PlayerPrefs.GetInt("chessboard_size", 0));
        Assert.Equal(2, PuzzleController.Instance.tileArray.GetLength(0));
    }

    [Fact]
    public void AddItemOffersFreePhotoThenPurchaseThenLimit()
    {
        PlayerPrefs.SetInt("Member_Flag", 0);
        Load("Level", PuzzleStyle.custom);
        // With no photos, item 1 is the add item. Its Texture is visible, and it opens the add
        // dialog rather than the buy dialog.
        Assert.NotEqual(Vector3.zero, GameObject.Find("1/Texture").transform.localScale);
        Play("click 1", "wait 0.5");
        Assert.Equal(Vector3.one, GameObject.Find("DailogAddPicture").transform.localScale);
        Assert.Equal(Vector3.zero, GameObject.Find("DailogBuy").transform.localScale);

        Photos(1);
        MyClass.currentPuzzlePicName = "1";
        Load("Level", PuzzleStyle.custom);
        Play("click 2", "wait 0.5");
        Assert.Equal(Vector3.one, GameObject.Find("DailogBuy").transform.localScale);
        Assert.Equal(Vector3.zero, GameObject.Find("DailogAddPicture").transform.localScale);

        // A member with six photos clicks the add item, here named 7. Only the "Show" label
        // appears, fades from alpha 1 to 0 within 2.5 seconds, and no dialog opens.
        PlayerPrefs.SetInt("Member_Flag", 1);
        for (int i = 1; i < 6; i++)
        {
            File.Copy(Photo(0), Photo(i));
        }
        MyClass.currentPuzzlePicName = "6";
        Load("Level", PuzzleStyle.custom);
        Play("click 7");
        Assert.Equal(1f, Find<UILabel>("Show").color.a, 1);
        Play("wait 2.5");
        Assert.Equal(0f, Find<UILabel>("Show").color.a);
        Assert.Equal(Vector3.zero, GameObject.Find("DailogAddPicture").transform.localScale);
    }

    [Fact]
    public void LockedPictureOnlyClicks()
    {
        MyClass.currentPuzzlePicName = "1";
        Load("Level", PuzzleStyle.dongwu);
        // Picture 1 of dongwu is past the saved level 0. Its click only plays the click sound, and
        // no scene loads.
        Assert.Equal("sound: Click 1\n", Play("click 1", "wait 0.5"));
    }

    [Fact]
    public void NeighbourTapAndDragOnlyPlayTheirDirection()
    {
        Load("LevelMain", PuzzleStyle.hanzi);
        // With hanzi in the centre, tapping GridItem2 plays left and GridItem4 plays right. A
        // 30-unit drag also plays left, a 5-unit drag does nothing, and the category stays hanzi.
        Assert.Equal("sound: left\n", Play("click GridItem2"));
        Assert.Equal("sound: right\n", Play("click GridItem4"));
        Assert.Equal("sound: left\n", Play("drag GridItem3 30"));
        Assert.Equal("", Play("drag GridItem3 5"));
        Assert.Equal(PuzzleStyle.hanzi, MyClass.currentPuzzleStyle);
    }

    [Fact]
    public void PieceDroppedAwayFromItsPlaceGoesBack()
    {
        OpenPuzzle(PuzzleStyle.dongwu, "0");
        PuzzleTile tile = GameObject.Find("Tile0").GetComponent<PuzzleTile>();
        // Before the 8-second start wait, a touch prints no "tapon".
        Assert.DoesNotContain("tapon", Play("touch Tile0", "lift"));
        Play("wait 8");
        Assert.Contains("sound: cancle", Play("touch Tile0", "move BGTile3", "lift", "wait 0.5"));
        Assert.False(tile.completeFlag);
        // A piece dropped on the wrong place goes back to a column at x = 1280/720 − 0.5 ≈ 1.278,
        // with y = −index·0.4 + 0.3 (0.3 for Tile0), and its scale returns to 0.4.
        Vector2 column = new Vector2(1280f / 720 - 0.5f, -tile.index * 0.4f + 0.3f);
        Assert.True((column - (Vector2)tile.transform.position).magnitude < 0.001f);
        Assert.Equal(0.4f, tile.transform.localScale.x, 3);
    }

    [Fact]
    public void SecondVisitToPuzzleStartsAFreshBoard()
    {
        OpenPuzzle(PuzzleStyle.dongwu, "0");
        PuzzleController first = PuzzleController.Instance;
        // Back, picture 0, then two seconds of play must build a new controller and a fresh board,
        // with Tile3 present again.
        Play("click BackBtn", "click 0", "wait 2");
        Assert.NotSame(first, PuzzleController.Instance);
        Assert.NotNull(GameObject.Find("Tile3"));
    }
}

//全局状态
public static class MyClass
{
    public static PuzzleStyle currentPuzzleStyle;
    public static int currentPuzzleLevel;
    public static int picNum;
    /// <summary>
    /// With chessboardSize 4, PuzzleTile cells are 0.5 units wide, and by leastLength 1 a piece
    /// snaps within 1 / 4 = 0.25 of its place.
    /// </summary>
    public static int chessboardSize;
    public static string currentPuzzlePicName = "0";
    public static bool memberFlag;
    public static GameState currentGameState;
    //滑动多少像素算一次拖动
    public static float dragLength = 10f;
    //棋子离正确位置小于 leastLength / chessboardSize 时吸附
    public static float leastLength = 1f;
    public static float concaveScreenOffset = 0f;
}

//拼图风格，顺序同 GridItem1…6
public enum PuzzleStyle
{
    custom = 0,
    dongwu,
    hanzi,
    jiaotongongju,
    haiyangdongwu,
    zimu
}

public enum GameState
{
    Playing
}

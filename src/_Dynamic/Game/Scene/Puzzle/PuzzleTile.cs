/*
 * Positions a puzzle piece on a board 2 units wide: RightPos holds its solved cell centre,
 * SetTileRightPos moves it there and marks it complete, and RefreshTileCurrentPos moves it to the
 * cell with rowIndex as x and columnIndex as y.
 */
using UnityEngine;

//棋子：棋盘宽 2，中心在原点，第 0 行在最下面
public class PuzzleTile : MonoBehaviour
{
    public GameObject tile;
    public bool completeFlag;
    //在侧边栏中的位置
    public int index;
    public int columnIndex;
    public int rowIndex;
    public Vector2 RightPos;

    public void SetTileCurrentIndex(int i, int j)
    {
        columnIndex = i;
        rowIndex = j;
        index = MyClass.chessboardSize * i + j;
    }

    public void RecordTileRightPos(int x, int y)
    {
        RightPos = CellCenter(x, y);
    }

    public void SetTileStartPos()
    {
        transform.position = RightPos;
    }

    public void SetTileRightPos()
    {
        SetTileStartPos();
        completeFlag = true;
    }

    public void RefreshTileCurrentPos()
    {
        transform.position = CellCenter(rowIndex, columnIndex);
    }

    static Vector2 CellCenter(int x, int y)
    {
        float cell = 2f / MyClass.chessboardSize;
        // With size 4, cell 0 centres at -0.75 and cell 3 at 0.75.
        return new Vector2(cell * (x + 0.5f) - 1f, cell * (y + 0.5f) - 1f);
    }
}

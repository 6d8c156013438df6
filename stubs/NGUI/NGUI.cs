// Stands in for NGUI: the event listener, the widgets and the grid and scroll view the game uses.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;
    public VoidDelegate onDragEnd;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }
}

public class UILabel : MonoBehaviour
{
    public string text;
    public Color color = Color.white;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}

public class UIButton : MonoBehaviour
{
}

public class TweenScale : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth;
    public bool repositionNow;

    /// <summary>
    /// Children go in one row at cellWidth steps along x, skipping inactive ones and ones awaiting
    /// Destroy; NGUI's UIGrid can also lay them out in rows and columns using cellHeight and
    /// maxPerLine.
    /// </summary>
    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            int cell = 0;
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf && child.gameObject.dieAt > Time.time)
                {
                    child.localPosition = new Vector3(cellWidth * cell++, 0, 0);
                }
            }
        }
    }
}

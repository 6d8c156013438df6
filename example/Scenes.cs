// The host's part: the scenes and prefabs that Unity builds from the game's scene and prefab files.
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Register maps each scene name to a method that builds that scene's objects from scratch, and
/// registers prefab templates under Prefab/ paths.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each shape gets two prefabs: a tile with a BoxCollider and a BG tile without one, so only
    /// the tiles themselves can be hit by Physics.Raycast, which looks at BoxColliders alone.
    /// </summary>
    static string[] shapes = { "LB", "TL", "RB", "TR", "LB2", "L2", "B2", "I2", "T1", "RB2", "R1", "TR2", "L1", "B1", "I1", "T2", "R2" };

    public static void Register()
    {
        Engine.scenes["Loading"] = () => Make(null, "LoadingStartMenu").AddComponent<LoadingStartMenu>();
        // The Menu scene is just a Start button whose click loads LevelMain.
        Engine.scenes["Menu"] = () => UIEventListener.Get(Make(UIRoot(), "StartBtn")).onClick = go => SceneManager.LoadScene("LevelMain");
        Engine.scenes["LevelMain"] = LevelMain;
        Engine.scenes["Level"] = Level;
        Engine.scenes["LoadSlider"] = LoadSlider;
        Engine.scenes["Puzzle"] = Puzzle;
        Engine.Prefab("Prefab/GridPicture", Picture("GridPicture"));
        // AddGridPicture is a GridPicture with an extra Texture child carrying a UITexture.
        GameObject addPicture = Picture("AddGridPicture");
        Make(addPicture.transform, "Texture").AddComponent<UITexture>();
        Engine.Prefab("Prefab/AddGridPicture", addPicture);
        foreach (string shape in shapes)
        {
            GameObject tile = Make(null, shape);
            tile.AddComponent<MeshRenderer>();
            tile.AddComponent<BoxCollider>();
            tile.AddComponent<PuzzleTile>();
            Engine.Prefab("Prefab/" + shape, tile);
            GameObject bgTile = Make(null, "BG" + shape);
            bgTile.AddComponent<MeshRenderer>();
            bgTile.AddComponent<PuzzleTile>();
            Engine.Prefab("Prefab/BG" + shape, bgTile);
        }
    }

    /// <summary>
    /// The new object is attached to parent, or stays at the top level when parent is null.
    /// </summary>
    static GameObject Make(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static Transform UIRoot()
    {
        Transform root = Make(null, "UI Root").transform;
        // UI coordinates are scaled so that 720 UI pixels span 2 world units, the height a camera
        // of orthographicSize 1 sees on a 720-pixel-high screen; a 600-pixel grid cell is thus
        // about 1.67 units wide.
        root.localScale = 2f / 720 * Vector3.one;
        return root;
    }

    static GameObject Picture(string name)
    {
        GameObject picture = Make(null, name);
        Make(picture.transform, "backPic").AddComponent<MeshRenderer>();
        Make(picture.transform, "pictureFrame").AddComponent<MeshRenderer>();
        return picture;
    }

    //两个列表界面共有的返回按钮、拖动区域和 600 像素一格的滚动列表
    static UIGrid Grid(Transform root)
    {
        Make(root, "BackBtn");
        Make(root, "DragTexture").AddComponent<UITexture>();
        // The hierarchy is root, then ScrollView, then Grid, so the scroll view is the grid's
        // parent, which LevelMain and Level read back.
        UIGrid grid = Make(Make(root, "ScrollView").AddComponent<UIScrollView>().transform, "Grid").AddComponent<UIGrid>();
        grid.cellWidth = 600;
        return grid;
    }

    static Transform Dialog(Transform parent, string name, params string[] children)
    {
        Transform dialog = Make(parent, name).transform;
        // Dialogs are hidden by zero scale rather than SetActive(false), so they stay active and
        // GameObject.Find can still reach them.
        dialog.localScale = Vector3.zero;
        foreach (string child in children)
        {
            Make(dialog, child);
        }
        return dialog;
    }

    static void LevelMain()
    {
        Transform root = UIRoot();
        UIGrid grid = Grid(root);
        for (int i = 1; i <= 6; i++)
        {
            // Six entries sit at x = 0, 600, ..., 3000, one per cell of the 600-pixel grid.
            Make(grid.transform, "GridItem" + i).transform.localPosition = new Vector3(600 * (i - 1), 0, 0);
        }
        LevelMainControll controll = Make(root, "LevelMainControll").AddComponent<LevelMainControll>();
        controll.basicGrid = grid;
        controll.scrollview = grid.transform.parent.GetComponent<UIScrollView>();
        // This Find succeeds because Grid has already created DragTexture under this root.
        controll.dragTexture = root.Find("DragTexture").GetComponent<UITexture>();
    }

    static void Level()
    {
        Transform root = UIRoot();
        UIGrid grid = Grid(root);
        LevelControll controll = Make(root, "LevelControll").AddComponent<LevelControll>();
        controll.basicGrid = grid;
        controll.scrollview = grid.transform.parent.GetComponent<UIScrollView>();
        controll.dragTexture = root.Find("DragTexture").GetComponent<UITexture>();
        controll.Show = Make(root, "Show").AddComponent<UILabel>();
        // The three dialogs hang under the LevelControll object, and only the add dialog gets a
        // label.
        Make(Dialog(controll.transform, "DailogAddPicture"), "Label").AddComponent<UILabel>().text = "通过相册或相机免费制作一张拼图";
        Dialog(controll.transform, "DailogDelPicture", "ConfirmBtn", "CancleBtn");
        Dialog(controll.transform, "DailogBuy", "BuyBtn", "CancleBuyBtn");
    }

    static void LoadSlider()
    {
        Transform root = UIRoot();
        LoadSliderController controller = Make(root, "LoadSlider").AddComponent<LoadSliderController>();
        controller.progressBar = Make(root, "ProgressBar").AddComponent<UIProgressBar>();
        controller.lbPercent = Make(root, "LbPercent").AddComponent<UILabel>();
    }

    static void Puzzle()
    {
        // Camera.main returns the first active Camera, which here is this one at z -10.
        Make(null, "Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        Transform root = UIRoot();
        Make(root, "BackBtn");
        Make(root, "PromptBtn");
        GameObject nextButton = Make(root, "NextBtn");
        // NextBtn starts at zero scale with its TweenScale disabled.
        nextButton.transform.localScale = Vector3.zero;
        nextButton.AddComponent<TweenScale>().enabled = false;
        GameObject numButton = Make(root, "NumBtn");
        numButton.AddComponent<UITexture>();
        PuzzleController controller = Make(null, "PuzzleController").AddComponent<PuzzleController>();
        controller.nextBtn = nextButton.AddComponent<UIButton>();
        controller.numBtn = numButton.AddComponent<UIButton>();
        // These objects sit outside the UI root, so its 2/720 scale does not apply to them.
        controller.bgTilePool = Make(null, "BGTilePool").transform;
        controller.xrayBg = Make(null, "XrayBg").AddComponent<SpriteRenderer>().transform;
        controller.starParticle = Make(null, "StarParticle").AddComponent<ParticleSystem>();
        controller.moodBG = Make(null, "MoodBG");
        controller.pictureFrame = Make(null, "PictureFrame");
        controller.pictureFrame.AddComponent<MeshRenderer>();
    }
}

/*
 * Base class for every test. It wires the game's scenes and console output once, then gives each
 * test helpers to load a scene, send commands and read the list and photo files. All output goes
 * to one shared writer, and Play clears it before its commands, so each call returns only the
 * lines they printed. Parallel runs are turned off because the engine lists, PlayerPrefs, MyClass
 * and the console are all static and shared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//每个测试从新的存档和空的 persistentDataPath 开始，按示例程序的方式加载场景、发出操作
public abstract class GameTest
{
    static StringWriter output = new StringWriter();

    static GameTest()
    {
        Scenes.Register();
        Console.SetOut(output);
    }

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // The held-mouse flag is static, so a press left over from an earlier test would otherwise
        // carry into this one.
        Input.mouseHeld = false;
        MyClass.currentPuzzlePicName = "0";
        MyClass.currentPuzzleLevel = 0;
    }

    protected static void Load(string scene, PuzzleStyle style)
    {
        MyClass.currentPuzzleStyle = style;
        SceneManager.LoadScene(scene);
        // One frame runs the new scene's Start and first Update before the test acts on it.
        Engine.Frame();
    }

    protected static string Play(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
        return output.ToString();
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string[] Items()
    {
        Transform grid = GameObject.Find("Grid").transform;
        return Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name).ToArray();
    }

    protected static string Photo(int number)
    {
        return Path.Combine(Application.persistentDataPath, number + ".jpg");
    }

    //把 count 张照片放进 persistentDataPath，相邻两张内容不同
    protected static void Photos(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Even numbers copy 1/0.png and odd numbers copy 0/custom.png.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", i % 2 == 0 ? "1/0.png" : "0/custom.png"), Photo(i));
        }
    }

    protected static void OpenPuzzle(PuzzleStyle style, string picture)
    {
        MyClass.currentPuzzlePicName = picture;
        // Three pictures per category, so Next wraps after picture 2.
        MyClass.picNum = 3;
        Load("Puzzle", style);
    }

    protected static void Solve()
    {
        foreach (PuzzleTile tile in PuzzleController.Instance.tileArray)
        {
            // Pieces are only taken after the 8-second start wait, so callers must play "wait 8"
            // first.
            Play("touch " + tile.name, "move BG" + tile.name, "lift", "wait 0.5");
        }
    }
}

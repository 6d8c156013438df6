// Starts the game at its Loading scene and plays the commands read from the input, one a line.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "Program");
Directory.CreateDirectory(Application.persistentDataPath);
Scenes.Register();
SceneManager.LoadScene("Loading");
Engine.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim().Length > 0)
    {
        Console.WriteLine("> " + line.Trim());
        try
        {
            Commands.Run(line.Trim());
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }
}

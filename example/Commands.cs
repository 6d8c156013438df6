// The host's part: the player's taps, drags, mouse and keys and the album plug-in, one command a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Commands
{
    /// <summary>
    /// Run treats the first space-separated word as the command and the second as an object name
    /// for GameObject.Find, while rest is everything after the command, trimmed; for example "drag
    /// Grid -600" finds Grid and reads -600 from the third word.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ');
        string rest = line.Substring(words[0].Length).Trim();
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        // Only these six commands need the object, so a missing second word, or a name with no
        // active match, stops them before the switch.
        if (target == null && "click press release drag touch move".Split(' ').Contains(words[0]))
        {
            throw new ArgumentException("no active object " + rest);
        }
        switch (words[0])
        {
            case "click":
                UIEventListener.Get(target).onClick?.Invoke(target);
                break;
            case "press":
            case "release":
                // press and release share onPress, and the flag is true only for press.
                UIEventListener.Get(target).onPress?.Invoke(target, words[0] == "press");
                break;
            case "drag":
                Vector2 delta = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                UIEventListener.Get(target).onDrag?.Invoke(target, delta);
                UIEventListener.Get(target).onDragEnd?.Invoke(target);
                // The first active scroll view moves, which need not be the dragged object, and
                // First throws when no scroll view is active.
                Engine.Active<UIScrollView>().First().MoveRelative(delta);
                break;
            case "touch":
                Input.mouseHeld = true;
                Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
                break;
            case "move":
                Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
                break;
            case "lift":
                Input.mouseHeld = false;
                break;
            case "key":
                // The name is matched without regard to case, so "key escape" gives
                // KeyCode.Escape.
                Input.key = Enum.Parse<KeyCode>(rest, true);
                break;
            case "wait":
                Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                // wait returns here, so no extra Engine.Frame call follows it.
                return;
            case "photo":
                File.Copy(rest, Path.Combine(Application.persistentDataPath, Path.GetFileName(rest)), true);
                // Only the file name, not the full path, is passed to the message method of the
                // active LevelControll.
                GameObject.Find("LevelControll").SendMessage("message", Path.GetFileName(rest));
                break;
            case "show":
                // Each active transform is printed indented two spaces per ancestor, so Grid under
                // ScrollView under UI Root gets four spaces.
                foreach (Transform t in Engine.Active())
                {
                    int depth = 0;
                    for (Transform p = t.parent; p != null; p = p.parent)
                    {
                        depth++;
                    }
                    UILabel label = t.GetComponent<UILabel>();
                    Console.WriteLine(new string(' ', 2 * depth) + t.name + " " + t.position + " scale " + t.localScale.x.ToString("0.00") + (label != null ? " \"" + label.text + "\"" : ""));
                }
                break;
            default:
                throw new ArgumentException("unknown command: " + line);
        }
        Engine.Frame();
    }
}

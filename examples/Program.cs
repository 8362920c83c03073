// The host's part, as the Unity player would do it: builds the scene (DemoScene), runs the start,
// then reads commands and drives the frames, printing the screen after each.
using System;
using System.Globalization;
using System.Linq;
using Android;
using Extra.Acme.Gui.Interfaces;
using Obneria.Gameplay;
using Plugins.Extensions.NGUI.Scripts.UI;
using UnityEngine;

// The first argument, if given, names the prefs file that PlayerPrefs reads and that the final
// Save writes; otherwise game.prefs.json is used.
PlayerPrefs.FilePath = args.Length > 0 ? args[0] : "game.prefs.json";
var logged = 0;
var quit = false;
Host.Output = null;

// Start builds the scene and runs the installer, and the GameRoom comes from the container it
// returns, so Print can list the rooms built under it.
var gameRoom = DemoScene.Start().Resolve<GameRoom>();
Print();

// The loop ends on the quit command, when the host reports a quit request, or at the end of input,
// where ReadLine gives null.
while (!quit && !Host.QuitRequested && Console.ReadLine() is { } line)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A blank line is skipped with no echo and no Print.
    if (words.Length == 0) continue;
    Console.WriteLine("> " + line);
    switch (words[0])
    {
        case "click":
            if (Find(words) is { } clicked) Host.Click(clicked);
            break;
        // These when guards send a drag with fewer than four words, a key other than escape, or
        // wait, install or ads with no argument to the default case, which prints the help.
        case "drag" when words.Length > 3:
            if (Find(words) is { } dragged) Host.Drag(dragged, new Vector3(Number(words[2]), Number(words[3])));
            break;
        case "key" when words.Length > 1 && words[1] == "escape":
            Host.Press(KeyCode.Escape);
            break;
        case "wait" when words.Length > 1:
            Host.Wait(Number(words[1]));
            break;
        case "pause":
            Host.Pause(true);
            break;
        case "resume":
            Host.Pause(false);
            Host.Frame();
            break;
        case "install" when words.Length > 1:
            PackageManager.Installed.Add(words[1]);
            break;
        case "ads" when words.Length > 1:
            // Any word but "off" turns ads back on; "ads maybe" sets Offline to false.
            AdProxy.Offline = words[1] == "off";
            break;
        case "quit":
            quit = true;
            break;
        default:
            Console.WriteLine("? commands: click NAME, drag NAME X Y, key escape, wait SECONDS, pause, resume, install PACKAGE, ads on|off, quit");
            // continue skips Print, so the help text is not followed by a screen dump.
            continue;
    }
    Print();
}
PlayerPrefs.Save();

// InvariantCulture makes "0.5" parse the same in every locale; a malformed number throws
// FormatException, which nothing here catches.
static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

static GameObject Find(string[] words)
{
    // A click or drag with no name is reported as "?".
    var found = words.Length > 1 ? DemoScene.Find(words[1]) : null;
    if (found == null) Console.WriteLine("nothing named " + (words.Length > 1 ? words[1] : "?") + " can be clicked");
    return found;
}

void Print()
{
    // Only log lines added since the last Print are shown, each flattened onto one line.
    foreach (var line in Host.Logs.Skip(logged)) Console.WriteLine("  log: " + line.Replace("\n", " "));
    logged = Host.Logs.Count;
    // The screens are the active windows (objects with a Prefab view) plus every room built under
    // the GameRoom.
    var screens = Host.AllObjects().Where(g => g.activeInHierarchy && g.GetComponent<Prefab>() != null).ToList();
    screens.AddRange(gameRoom.GetComponentsInChildren<RoomScene>().Select(r => r.gameObject));
    foreach (var screen in screens)
    {
        // Each descendant, but not the screen itself, shows as name: "text" when it has a label,
        // with [click] added if it can be clicked; an unlabelled clickable object shows as [name],
        // and any other object is left out.
        var parts = screen.GetComponentsInChildren<Transform>().Select(t => t.gameObject).Where(g => g != screen).Select(g =>
            g.GetComponent<UILabel>() is { } label ? g.name + ": \"" + label.text + "\"" + (DemoScene.Clickable(g) ? " [click]" : "")
            : DemoScene.Clickable(g) ? "[" + g.name + "]" : null).Where(p => p != null);
        Console.WriteLine("== " + screen.name + " == " + string.Join("  ", parts));
    }
    Console.WriteLine();
}

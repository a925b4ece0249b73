using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// Plays the host's part that Unity plays: loads a scene, then runs frames with the keys typed, one
// command a line: "KEY [KEY...] [N]" holds the keys N frames (1 if left out), then lets them go;
// "wait N" runs N frames with no key held; "click METHOD" presses a button that calls METHOD.
Scenes.Register();
SceneManager.LoadScene(args.Length > 0 ? args[0] : "Game0Title");
Engine.Step();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var last = words.Length > 1 && int.TryParse(words[^1], out var count) && count > 0 ? count : 0;
    var keys = words.Take(last > 0 ? words.Length - 1 : words.Length).Select(word => Enum.TryParse<KeyCode>(word, out var key) && char.IsLetter(word[0]) ? key : KeyCode.None).ToArray();
    if (words.Length == 2 && words[0] == "wait" && last > 0)
    {
        for (var frame = 0; frame < last; frame++)
            Engine.Step();
    }
    else if (words.Length == 2 && words[0] == "click")
    {
        Engine.Send(words[1]);
        Engine.Step();
    }
    else if (keys.Length > 0 && !keys.Contains(KeyCode.None))
    {
        for (var frame = 0; frame < Math.Max(last, 1); frame++)
            Engine.Step(keys);
        Engine.Step();
    }
    else
    {
        Console.WriteLine("cannot read: " + line);
        continue;
    }
    foreach (var root in Engine.Roots)
    {
        var position = root.transform.position;
        var rotation = root.transform.rotation;
        var degrees = 2 * Math.Atan2(rotation.z, rotation.w) * 180 / Math.PI;
        degrees = degrees > 180 ? degrees - 360 : degrees <= -180 ? degrees + 360 : degrees;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: x {1:F2}, y {2:F2}, rot {3:F1}, scale {4:F2}", root.name, position.x, position.y, degrees, root.transform.localScale.x));
    }
}

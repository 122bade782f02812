using System;
using System.Linq;
using UnityEngine;

// Does the engine's part: loads the level, then reads a line at a time from standard input:
// "N KEY ..." holds those keys for N frames ("N" alone runs N frames), "charge N" and "discharge N".
Level.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Runs of spaces give no empty words, so a blank line has no words and is skipped.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    if (words[0] == "charge")
    {
        // Needs a number after the word; without one, words[1] throws.
        Level.player.Charge(int.Parse(words[1]));
    }
    else if (words[0] == "discharge")
    {
        Level.player.Discharge(int.Parse(words[1]));
    }
    else
    {
        // Key names must match KeyCode exactly, or Enum.Parse throws. A number alone holds no key.
        Engine.Hold(words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
        // Stops early once the game asks to quit.
        for (int frame = int.Parse(words[0]); frame > 0 && !Engine.quitAsked; frame--)
        {
            Engine.Frame();
        }
        // Releases every key, so the next line starts with none held.
        Engine.Hold();
    }

    PlayerController player = Level.player;
    Vector3 position = player.transform.position;
    Vector3 camera = Level.camera.transform.position;
    Console.WriteLine($"frame {Time.frameCount}: player ({position.x:0.00}, {position.y:0.00}) {player.GetCurrentDirection()}, " +
        $"charge {player.currentCharge}, dead {player.isDead}, camera ({camera.x:0.00}, {camera.y:0.00}), " +
        $"target {(Level.target.isActivated ? "on" : "off")}, time scale {Time.timeScale}");
    if (Engine.quitAsked)
    {
        Console.WriteLine("The game quit.");
        // Lines after this one are never read.
        break;
    }
}

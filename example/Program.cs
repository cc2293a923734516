/*
 * Runs the game in a console loop: it registers the scenes, starts MainScene, then on each pass
 * collects the keys waiting in the console, steps the host by the real time that has passed and
 * prints a status line. The Stopwatch supplies each frame's deltaTime, so game time follows
 * wall-clock time however long a pass takes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

// Plays the game in a terminal: loads MainScene, runs frames in real time and turns key presses
// into the host's keys. Ctrl+C ends it.
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Play("MainScene");
        Console.WriteLine("Press a key to start; the arrows hop and switch waves; Ctrl+C ends.");
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        string shown = null;
        int second = 0;
        while (true)
        {
            List<KeyCode> keys = new List<KeyCode>();
            bool pressed = false;
            // Reads every key waiting in the console, so all keys pressed since the last frame go
            // into one Press. A key whose ConsoleKey name matches no KeyCode member still sets
            // pressed, so Press gets an empty array and the frame still sees anyKeyDown.
            while (Console.KeyAvailable)
            {
                pressed = true;
                if (Enum.TryParse(Console.ReadKey(true).Key.ToString(), out KeyCode key))
                {
                    keys.Add(key);
                }
            }
            if (pressed)
            {
                Host.Press(keys.ToArray());
            }
            // The sleep only paces the loop. The step is given the measured time since the
            // previous step, so a longer sleep makes frames coarser without slowing game time.
            Thread.Sleep(16);
            double now = clock.Elapsed.TotalSeconds;
            Host.Step((float)(now - last));
            last = now;
            // Prints only when the loaded scene changes or the whole number of seconds in
            // Time.time changes, so the console gets about one line per second instead of one per
            // frame.
            if (Host.scene != shown || (int)Time.time != second)
            {
                shown = Host.scene;
                second = (int)Time.time;
                Console.WriteLine(Status());
            }
        }
    }

    static string Status()
    {
        string line = Host.scene + " time " + Time.time.ToString("F1");
        Boat boat = UnityEngine.Object.FindObjectOfType<Boat>();
        if (boat != null)
        {
            Vector3 p = boat.transform.position;
            Sprite shows = UnityEngine.Object.FindObjectOfType<Number>().GetComponent<SpriteRenderer>().sprite;
            // A sprite that is still null prints as an empty name through the null-conditional.
            line += string.Format(" | boat x {0:F2} y {1:F2} z {2:F2} wave {3} | lives {4} score {5} display {6}", p.x, p.y, p.z, boat.currentWave, boat.lives, boat.score, shows?.name);
        }
        Kraken kraken = UnityEngine.Object.FindObjectOfType<Kraken>();
        if (kraken != null)
        {
            line += " | kraken x " + kraken.transform.position.x.ToString("F2");
        }
        return line + " | spawned " + Host.Spawned;
    }
}

// The host's part that Unity's player does: loads the title, runs the frames in real time,
// turns keys into input and clicks, and prints what the screen shows a few times a second.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene("Title Screen");
Console.WriteLine("Space taps, Enter clicks the button on show, Escape quits.");

Stopwatch clock = Stopwatch.StartNew();
double last = 0, shown = 0;

while (Application.isPlaying) {
    while (Console.KeyAvailable) {
        ConsoleKey key = Console.ReadKey(true).Key;
        if (key == ConsoleKey.Spacebar)
            Engine.Press(KeyCode.Space);
        else if (key == ConsoleKey.Escape)
            Engine.Press(KeyCode.Escape);
        else if (key == ConsoleKey.Enter)
            Scenes.Click();
    }

    double now = clock.Elapsed.TotalSeconds;
    // deltaTime is the real time since the last frame, sleep included, so a frame is about 15 ms
    // or more.
    Engine.Step((float)(now - last));
    last = now;

    // Prints at most once each 0.25 s, about four lines a second.
    if (now - shown >= 0.25) {
        Console.WriteLine(Scenes.Screen());
        shown = now;
    }
    Thread.Sleep(15);
}

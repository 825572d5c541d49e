/*
 * Builds scene 0 through Scene.Build, prints the state after one frame, then answers each line of
 * standard input until it ends. Steering and touch input last only for the frames of their own
 * command, and a button acts only while its panel is active.
 */
using System;
using System.Linq;
using UnityEngine;

// The engine's part: loads scene 0, runs frames, and turns typed commands into the player's taps
// and steering. After each command one line tells what the game shows.
const string Commands = "commands: start, music, sound, leaderboard, noads, return, left N, right N, touch left N, touch right N, wait N";

Engine.scenes[0] = Scene.Build;
Engine.LoadScene(0);
Engine.Frame();
Console.WriteLine(Status());

string line;
while ((line = Console.ReadLine()) != null)
    Console.WriteLine(Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)));

string Run(string[] words)
{
    // The count is the last word: "left 30" runs 30 frames, while a bare "wait" or "touch left"
    // runs 1, because the last word is missing or is not a number.
    int frames = words.Length > 1 && int.TryParse(words[^1], out int n) ? n : 1;
    switch (words.FirstOrDefault())
    {
        case "start": return Click(Scene.menu.MenuObj, Scene.menu.StartButton);
        case "music": return Click(Scene.menu.MenuObj, Scene.menu.OpenCloseMusic);
        case "sound": return Click(Scene.menu.MenuObj, Scene.menu.OpenCloseSound);
        case "leaderboard": return Click(Scene.menu.MenuObj, Scene.menu.ShowLeaderboard);
        case "noads": return Click(Scene.menu.MenuObj, Scene.menu.NoAds);
        case "return": return Click(Scene.menu.FinishObj, Scene.menu.ReturnMenu);
        case "left": Input.axes["Horizontal"] = -1; break;
        case "right": Input.axes["Horizontal"] = 1; break;
        case "touch" when words.Length > 1:
            // Any side word other than "left" touches the right edge at x = Screen.width.
            Input.touches = new[] { new Touch { position = new Vector2(words[1] == "left" ? 0 : Screen.width, 0) } };
            break;
        case "wait": break;
        default: return Commands;
    }
    for (int i = 0; i < frames; i++)
        Engine.Frame();
    // Cleared after the frames, so the next command starts with no steering or touch.
    Input.axes.Clear();
    Input.touches = new Touch[0];
    return Status();
}

string Click(GameObject panel, Action button)
{
    // A hidden panel's button is not on screen, so neither the Menu method nor a frame runs.
    if (!panel.activeInHierarchy)
        return "not clicked, " + panel.name + " is not showing | " + Status();
    button();
    Engine.Frame();
    return Status();
}

string Status()
{
    Menu menu = Scene.menu;
    string panel = menu.MenuObj.activeSelf ? "menu: " + menu.TaptoStart.text
        : menu.FinishObj.activeSelf ? $"finish: {menu.TaptoReturn.text} | {menu.HitBox.text} {menu.maxHitBox_Text.text}, "
            + $"{menu.PassedFloor.text} {menu.maxPassedLadder_Text.text}, {menu.SnakeSize.text} {menu.maxSnakeSize_Text.text}"
        : "playing";
    return $"{panel} | score {Scene.head.scoreText.text} | size {Scene.snake.snakeSizeText.text} | best {menu.bestScore.text}"
        + $" | side {(SnakeMovement.isSnakeOnInofWall ? "outer" : "inner")} | speed {WallsPooling.speed}"
        + $" | music {menu.Music.volume} | sound {AudioListener.volume}";
}

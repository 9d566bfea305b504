// The start: plays the engine's part for the first scene on the engine stand-in, then runs frames.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Arguments: [save folder] [frame limit]. Without a folder a fresh one is made; the game runs
    /// until it calls Application.Quit or the frame limit (600 frames, 10 s of game time) is reached.
    /// </summary>
    public static int Main(string[] args)
    {
        string saveFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "game-save-" + Guid.NewGuid().ToString("N"));
        int frameLimit = args.Length > 1 ? int.Parse(args[1]) : 600;
        EngineHost.PersistentDataPath = saveFolder;

        FirstScene.BuildManagers();
        FirstScene.BuildTitleMenu();
        while (EngineHost.Frame < frameLimit && !EngineHost.QuitRequested)
        {
            EngineHost.Step();
        }
        Debug.Log("Stopped after " + EngineHost.Frame + " frames; saves in " + saveFolder);
        return 0;
    }
}

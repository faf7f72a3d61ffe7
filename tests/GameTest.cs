/*
 * The constructor of each test class built on this base points Application.persistentDataPath at a
 * new temporary folder, then clears the Steam, save, lobby, menu and game statics and restores the
 * time scale to 1. Only after that does it call Program.Start. The helpers pass script lines to
 * Program.Run and look objects up through Program.Find, and Dispose deletes the folder. Tests run
 * one at a time because they all share these statics.
 */
using System;
using System.IO;
using Photon.Pun;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh for each test, with a save folder of its own, through the example's scenes.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "skijump-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Application.persistentDataPath = folder;
        SteamManager.Initialized = false;
        SteamUserStats.Achieved.Clear();
        SaveManager.MultiMode = null;
        LobbyMainPanel.JoinAgain = false;
        NextButton.HillSelect = false;
        FullWeekQualification.startQualification = false;
        GameManager.LastMode = null;
        GameManager.TimeScaler = 1f;
        Program.Start();
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines)
            Program.Run(line);
    }

    protected static GameObject Find(string name) => Program.Find(name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static void Wait(float seconds) => Program.Run("wait " + seconds);

    public void Dispose()
    {
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }
}

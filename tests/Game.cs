using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the game as the example host builds it, with its own save folder.</summary>
static class Game
{
    public static Scenes Boot(string folder = null, Action beforeLaunch = null)
    {
        Engine.Reset();
        Application.persistentDataPath = folder ?? Directory.CreateTempSubdirectory().FullName;
        beforeLaunch?.Invoke();
        var game = new Scenes();
        game.Register();
        Application.LoadLevel(0);
        Engine.Frame();
        return game;
    }

    /// <summary>Boots and waits until Main is loaded.</summary>
    public static Scenes Play(string folder = null, Action beforeLaunch = null)
    {
        Scenes game = Boot(folder, beforeLaunch);
        Engine.Run(3.1f);
        return game;
    }

    public static void Run(this Scenes game, params string[] commands)
    {
        foreach (string command in commands)
            game.Command(command);
    }

    /// <summary>Restarts Main as the player's death does.</summary>
    public static void Reload(this Scenes game)
    {
        game.main.LoadLevel("Main");
        Engine.Run(0.1f);
    }

    /// <summary>Grips the next points with alternate hands, right first: press, touch, release.</summary>
    public static void Grips(this Scenes game, int count)
    {
        for (int i = 0; i < count; i++)
            game.Run("down", i % 2 == 0 ? "grab right" : "grab left", "up");
    }

    /// <summary>The clips played aloud: the loader's silent preload left out.</summary>
    public static string[] Sounds => SoundController.SoundComponent.played.Where(p => p.volume > 0).Select(p => p.clip).ToArray();

    public static string Printed(Action action)
    {
        TextWriter before = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(before); }
        return output.ToString();
    }
}

using System;
using System.Linq;
using System.IO;
using System.Reflection;
using net.fendenor.mobile.evliya;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player for each test: an empty data folder, no objects, no contexts, no shared services.</summary>
public static class TestGame {
    public static string Start() {
        string dir = Fresh();
        Game.Start();
        return dir;
    }

    /// <summary>What the game prints while the action runs.</summary>
    public static string Output(Action action) {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static string Fresh() {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Restart();
        Facebook.FB.SignInForTest(null);
        GooglePlayGames.PlayGamesPlatform.SignInForTest(null, null);
        return dir;
    }

    /// <summary>Starts the player again on the same data folder, as a second launch of the app.</summary>
    public static void Restart() {
        UnityHost.Reset();
        strange.extensions.context.impl.Context.ResetAll();
        GameProgressData._configuration = Configuration.HIGH;
        foreach (FieldInfo f in typeof(SharedContext).GetFields(BindingFlags.Static | BindingFlags.Public)) f.SetValue(null, null);
    }

    /// <summary>A live object of that name, active or not.</summary>
    public static GameObject Named(string name) {
        foreach (GameObject go in UnityHost.allObjects) if (go.name == name) return go;
        return null;
    }

    public static T Named<T>(string name) { return Named(name).GetComponent<T>(); }

    /// <summary>A start after the first, whose tutorial is shown, into a game that has run the frames.</summary>
    public static string RunningGame(int frames = 60) {
        string dir = Start();
        SharedContext.dataService.SetValue("didShowTutorial", true);
        Game.Run("call StartButton.StartButtonPressed");
        Game.Run("frames " + frames);
        return dir;
    }

    public static Hero hero { get { return Bound<GameProgressData>().hero; } }
    public static State.StateType HeroState { get { return Bound<IStateController>().currentState.type; } }

    /// <summary>What the live game context binds to the type.</summary>
    public static T Bound<T>() { return ((EvliyaContext)strange.extensions.context.impl.Context.firstContext).injectionBinder.GetInstance<T>(); }
}

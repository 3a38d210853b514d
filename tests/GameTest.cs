using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new game: the engine reset, the game's own static flags cleared as at a
/// fresh start, the example's scenes registered, and the log captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter stdout = Console.Out;

    protected GameTest()
    {
        Engine.Reset();
        SetStatic(typeof(SoundController), "isCreated", false);
        SetStatic(typeof(DailySpinManager), "isCreated", false);
        SetStatic(typeof(Singleton<GameController>), "_instance", null);
        SetStatic(typeof(SingletonManager), "_gameObject", null);
        AdsManager.Instance = null;
        PlayerInputCtrl.isRope = false;
        RopeController.isRopeCreated = false;
        Console.SetOut(log);
        Scenes.Register();
    }

    public virtual void Dispose()
    {
        Console.SetOut(stdout);
    }

    static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    protected string Log => log.ToString();

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static GameObject Obj(string name)
    {
        return GameObject.Find(name);
    }

    protected static GameController Game => Singleton<GameController>.Instance;

    /// <summary>Loads the menu as the boot screen hands over to it, and runs its first frame.</summary>
    protected static void Menu()
    {
        Application.LoadLevel("MainMenuScene");
        Engine.Frame();
    }

    /// <summary>Loads the level scene for a mission and level, as Continue in the picker does.</summary>
    protected static UIManager Level(int mission, int level)
    {
        Menu();
        Game.SelectedMission = mission;
        Game.SelectedLevel = level;
        Application.LoadLevel("GamePlayScene");
        Engine.Frame();
        return Find<UIManager>();
    }
}

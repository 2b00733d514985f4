using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Com.Mod.ThumbRun.Misc.Application;
using DG.Tweening;
using UnityEngine;

// The engine stand-in is static state: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty PlayerPrefs with the console captured, and leaves no object,
/// tween or dropped trap behind.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly TextWriter _console = Console.Out;
    private readonly StringWriter _output = new StringWriter();

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Console.SetOut(_output);
    }

    protected string Output
    {
        get { return _output.ToString(); }
    }

    // As the lobby does before it loads the play scene.
    protected static void BuildPlay(RaceMode.mode raceMode, bool isTutorialMode = false)
    {
        RaceModeInfo.raceMode = raceMode;
        RaceModeInfo.stageId = "0";
        RaceModeInfo.entryIndex = 1;
        RaceModeInfo.isTutorialMode = isTutorialMode;
        Program.BuildPlay();
    }

    protected static T Get<T>(string objectName)
    {
        return Program.objects[objectName].GetComponent<T>();
    }

    protected static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    protected static void Run(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
        {
            EngineHost.RunFrame(1f / 60);
        }
    }

    public virtual void Dispose()
    {
        Console.SetOut(_console);
        DroppedTrapManager.DestroyAllTraps();
        LobbyBackButtonManager.SetCurrentPopup(null);
        IList all = (IList)typeof(GameObject).GetField("all", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        foreach (GameObject gameObject in all.Cast<GameObject>().ToArray())
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        ((IList)typeof(DOTween).GetField("_tweens", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        EngineHost.RunFrame(0f);
    }
}

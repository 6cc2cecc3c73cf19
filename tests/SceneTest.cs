using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in's scene, time and PlayerPrefs are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and empty PlayerPrefs.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        FrameLoop.Clear();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>An inactive object, so that fields can be set before Awake, as a scene loads.</summary>
    protected static GameObject Inactive(string name = "Object")
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>Presses an [EditorButton], which is calling its method.</summary>
    protected static void Press(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

    /// <summary>What Debug.Log and LogWarning print while action runs.</summary>
    protected static string Logged(Action action)
    {
        var previous = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(previous);
        }
        return output.ToString();
    }
}

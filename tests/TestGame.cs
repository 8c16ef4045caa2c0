using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The game keeps its state in statics and on one engine stand-in, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LowPoly.Tests;

using Assert = Xunit.Assert;

/// <summary>
/// Starts the game the way start/ does (GameHost.Start), each time in a fresh process-like state, and drives it.
/// </summary>
public static class TestGame
{
    static CdnServer _cdn;

    public static string Root { get { return GameHost.FindRoot(); } }

    /// <summary>A new empty data folder.</summary>
    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "lowpoly-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>
    /// Starts the game in dataFolder (new if null), with the CDN replacement unless offline, and runs frames until
    /// the loading panel is gone.
    /// </summary>
    public static string Start(string dataFolder = null, bool offline = false, Action configure = null)
    {
        if (_cdn == null)
        {
            _cdn = CdnServer.Start(Path.Combine(Root, "start", "cdn"));
        }
        UnityHost.Reset();
        ResetStatics(typeof(LowPolyGameInit).Assembly, null);
        ResetStatics(typeof(UnityHost).Assembly, "UnityEngine");
        dataFolder = dataFolder ?? NewDataFolder();
        GameHost.Start(dataFolder, offline ? null : _cdn.Url, configure);
        Assert.True(UnityHost.RunUntil(() => GameObject.Find("GameUIRoot/UIMenuPanel(Clone)") != null
            && GameObject.Find("GameUIRoot/UILoadingPanel(Clone)") == null, 20f), "the menu did not show:\n" + string.Join("\n", UnityHost.Log));
        return dataFolder;
    }

    /// <summary>Runs frames until cond holds, failing the test after timeout seconds.</summary>
    public static void RunUntil(Func<bool> cond, string what, float timeout = 10f)
    {
        Assert.True(UnityHost.RunUntil(cond, timeout), "timed out waiting for " + what);
    }

    public static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    static readonly FieldInfo ItemTID = typeof(UIMenuItem).GetField("_TID", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>The picture a menu item shows.</summary>
    public static string TIDOf(UIMenuItem item)
    {
        return (string)ItemTID.GetValue(item);
    }

    /// <summary>Taps the menu item showing TID (in My Works if asked) once its picture is there.</summary>
    public static void Tap(string TID, bool myWorks = false)
    {
        const string menu = "GameUIRoot/UIMenuPanel(Clone)/";
        if (myWorks)
        {
            Click(Find(menu + "TopPanel/MyArtWorkBtn"));
        }
        Transform list = Find(menu + (myWorks ? "MyArtWorkScView/ListWrapper" : "GalleryScView/ListWrapper")).transform;
        UIMenuItem item = null;
        RunUntil(() => (item = list.GetComponentsInChildren<UIMenuItem>().FirstOrDefault(i => TIDOf(i) == TID)) != null
            && !item.transform.Find("Loading").gameObject.activeSelf, "menu item " + TID);
        Click(item.gameObject);
    }

    public static void Click(GameObject go)
    {
        go.SendMessage("OnClick");
        UnityHost.Frame();
    }

    /// <summary>Singletons and caches live in statics: put them back as a new process has them.</summary>
    static void ResetStatics(Assembly assembly, string skipNamespace)
    {
        foreach (Type type in assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition || type.GetCustomAttribute<CompilerGeneratedAttribute>() != null
                || (skipNamespace != null && type.Namespace == skipNamespace))
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
            if (type.TypeInitializer != null)
            {
                // Reflection's Invoke does not run a type initializer again; a call from emitted code does.
                DynamicMethod rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, type, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                rerun.Invoke(null, null);
            }
        }
    }
}

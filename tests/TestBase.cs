using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SQLiter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its objects in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine with a fresh save folder, and the save store and game
/// manager booted as the first scene holds them.
/// </summary>
public abstract class TestBase : IDisposable
{
    protected readonly string DataPath;

    protected TestBase()
    {
        EngineLoop.Reset();
        DataPath = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Application.persistentDataPath = DataPath;
        GameManager.cur_level = 1;
        GameManager.cur_scene = 1;
        StartStore();
        Make<GameManager>("GameManager");
    }

    /// <summary>Starts the save store on this test's file, as the first scene does.</summary>
    protected static SQLiteTT StartStore() => Make<SQLiteTT>("SQLiteTT");

    /// <summary>Closes the store and starts it again on the same file.</summary>
    protected static SQLiteTT RestartStore()
    {
        UnityEngine.Object.DestroyImmediate(SQLiteTT.Instance.gameObject);
        return StartStore();
    }

    /// <summary>
    /// Builds an object as a scene does: inactive, its fields set by <paramref name="fill"/>, then
    /// activated so that Awake sees them.
    /// </summary>
    protected static T Make<T>(string name, Transform parent = null, Action<T> fill = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        T c = go.AddComponent<T>();
        fill?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>A plain child object, active.</summary>
    protected static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A click on <paramref name="go"/>, as the event system delivers it.</summary>
    protected static void Click(GameObject go, float settle = 0.1f)
    {
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        EngineLoop.RunFor(settle);
    }

    protected static void Click(Component c, float settle = 0.1f) => Click(c.gameObject, settle);

    /// <summary>Sets a serialized field, private ones too, as a scene file does.</summary>
    protected static void Set(object target, string field, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>
    /// A node mini-game as a scene holds it: on an inactive root, the controller with its return
    /// button and <paramref name="nodes"/> nodes, each with a graphic <typeparamref name="G"/>;
    /// <paramref name="parts"/> adds the parts to the root, then the root is activated.
    /// </summary>
    protected static MiniGameController Game<G>(int nodes, Action<MiniGameController> parts) where G : Component
    {
        var root = new GameObject("game");
        root.SetActive(false);
        var ret = Child("return", root.transform);
        ret.AddComponent<Image>();
        var c = root.AddComponent<MiniGameController>();
        c.Nodes = Enumerable.Range(0, nodes).Select(i => Child("node" + i, root.transform)).ToArray();
        foreach (var n in c.Nodes) n.AddComponent<G>();
        Set(c, "ReturnButton", ret);
        parts(c);
        root.SetActive(true);
        return c;
    }

    /// <summary>
    /// Runs frames until the mini-game takes clicks again (its return button is its busy flag),
    /// then a few more for the tweens.
    /// </summary>
    protected static void Settle(MiniGameController game)
    {
        var busy = game.transform.Find("return").GetComponent<Image>();
        EngineLoop.RunUntil(() => busy.raycastTarget, 3);
        EngineLoop.RunFor(0.1f);
    }

    /// <summary>A part of a node mini-game, on the controller's object.</summary>
    protected static T Part<T>(MiniGameController game, Action<T> fill = null) where T : Component
    {
        var p = game.gameObject.AddComponent<T>();
        fill?.Invoke(p);
        return p;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}

/// <summary>Makes its first frame a slow one (150 ms), as on a loaded machine.</summary>
public class SlowFrame : MonoBehaviour
{
    bool done;

    void Update()
    {
        if (!done) System.Threading.Thread.Sleep(150);
        done = true;
    }
}

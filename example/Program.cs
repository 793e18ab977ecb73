// The start: does the engine's part for the game's scripts. It boots the first scene, builds the
// level's objects when GameManager loads it (as the scene file would), runs frames and clicks.
using System;
using System.IO;
using System.Linq;
using SQLiter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main builds the first scene by hand, drives the level through simulated clicks and returns 0
/// only when both puzzles end solved, else 1.
/// </summary>
static class Program
{
    /// <summary>
    /// Set by BuildLevel when the level scene loads; Main takes pad becoming non-null as the sign
    /// that the level is built.
    /// </summary>
    static click_by_one_by1 pad;
    static GameObject drawer;
    static MiniGameController swapGame;
    static GameObject prize;
    static Sprite[] pictures;

    static int Main()
    {
        EngineLoop.Reset();
        // A fresh, empty save folder on each run, so the flag checked at the end can only come
        // from this run's pad.
        string save = Path.Combine(Path.GetTempPath(), "program-example-save");
        if (Directory.Exists(save)) Directory.Delete(save, true);
        Directory.CreateDirectory(save);
        Application.persistentDataPath = save;

        // The first scene: the save store, the managers and the title menu.
        Make<SQLiteTT>("SQLiteTT", null);
        Make<GameManager>("GameManager", null);
        Make<timerManager>("timerManager", null);
        Make<audioManager>("audioManager", null);
        Transform uiRoot = Node("Root", Node("Canvas_ui", null).transform).transform;
        Make<MenClick>("men", uiRoot, m => m.gameObject.AddComponent<Animator>());
        OfficePanel menu = Make<OfficePanel>("OfficePanel", uiRoot, m =>
        {
            m.start_btn = Button("start", m.transform);
            m.redata_btn = Button("redata", m.transform);
            m.chengjiu_btn = Button("chengjiu", m.transform);
            m.moGameBtn = Button("moGame", m.transform);
            m.infoBtn = Button("info", m.transform);
            m.voiedBtn = Button("voice", m.transform);
            m.chenliepingBtn = Button("chenlieping", m.transform);
        });
        // Subscribed before start is clicked, so the level's objects exist as soon as its scene
        // loads.
        SceneManager.sceneLoaded += (scene, mode) => BuildLevel(scene.name);
        EngineLoop.RunFor(0.1f);

        Console.WriteLine("Title menu: click \"start\"");
        Click(menu.start_btn.gameObject);
        // Waits until BuildLevel has made the pad, with 5 as the limit.
        EngineLoop.RunUntil(() => pad != null, 5);
        Console.WriteLine($"Loaded scene \"{SceneManager.GetActiveScene().name}\", level {GameManager.cur_level}");

        Console.WriteLine("\nCode pad (answer 3,1,4):");
        Show();
        // The wrong code comes first: the drawer must stay shut and the flag unsaved. Then the
        // right one should open the drawer.
        foreach (string code in new[] { "3,1,5", "3,1,4" })
        {
            foreach (string key in code.Split(','))
                Click(pad.btns.First(b => b.name == key));
            Console.WriteLine($"  entered {code}: " + (drawer.activeSelf ? "the drawer opens" : "refused, the lights go out"));
            Show();
        }

        Console.WriteLine("\nSwap puzzle (put the pictures in order a, b, c, d):");
        ShowPictures();
        // Puts pictures[i] at position i in turn by swapping position i with the node that now
        // shows it; the loop relies on each click pair exchanging the two pictures. From c a d b:
        // i=0 swaps c and a to give a c d b, i=1 gives a b d c, i=2 gives a b c d, and i=3 is
        // already in place.
        for (int i = 0; i < pictures.Length; i++)
        {
            GameObject here = swapGame.Nodes[i];
            GameObject there = swapGame.Nodes.First(n => n.GetComponent<Image>().sprite == pictures[i]);
            if (here == there) continue;
            Click(here);
            Click(there);
            ShowPictures();
        }
        Console.WriteLine("  prize shown: " + prize.activeSelf);

        // Success needs all three: the drawer opened by the pad, the prize shown by the swap game,
        // and the pad's flag for level 1, scene 1 read back from the save store as 1.
        bool ok = drawer.activeSelf && prize.activeSelf && SQLManager.GetInstance().GetOverGuiZi(1, 1, 1) == 1;
        Console.WriteLine(ok ? "\nThe level's two puzzles are solved." : "\nSomething did not work.");
        EngineLoop.Reset();
        return ok ? 0 : 1;
    }

    /// <summary>
    /// What the level's scene file holds: its managers, a close-up step with a code pad that
    /// saves its flag, and a node mini-game of swapped pictures.
    /// </summary>
    static void BuildLevel(string scene)
    {
        // sceneLoaded fires for every scene load, so only the scene of the current level is built.
        if (scene != "level" + GameManager.cur_level) return;
        Make<PanelManager>("PanelManager", null);
        Make<gameSceneManager>("gameSceneManager", null);
        Transform uiRoot = Node("Root", Node("Canvas_ui", null).transform).transform;
        Make<uiManager>("uiManager", uiRoot, u => u.content = Node("content", u.transform).transform);

        drawer = Node("drawer", uiRoot);
        drawer.SetActive(false);
        // Make keeps the object inactive while these fields are set, so the pad's scripts only run
        // once they are filled in.
        pad = Make<click_by_one_by1>("codePad", uiRoot, p =>
        {
            p.LevelInGame = 1;
            p.sceneInGame = 1;
            p.saveOpenInfoKey = "g1_s1_pad";
            p.DefaultValue = true;
            p.CallOverMethodString = "1";
            p.完成后要打开的物体列表 = new[] { drawer };
            p.Answerstr = "3,1,4";
            p.btns = Enumerable.Range(0, 10).Select(n =>
            {
                GameObject key = Node(n.ToString(), p.transform);
                Node("light", key.transform).SetActive(false);
                // The pad's buttons call Click1 through their EventTrigger, set in the scene.
                var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
                // Reads the static pad at click time; by then Make has returned and pad is
                // assigned.
                entry.callback.AddListener(e => pad.Click1(key));
                key.AddComponent<EventTrigger>().triggers.Add(entry);
                return key;
            }).ToArray();
        });

        pictures = "abcd".Select(c => Resources.Load<Sprite>("puzzle/" + c)).ToArray();
        prize = Node("prize", uiRoot);
        prize.SetActive(false);
        // Node i shows pictures[start[i]], so the board starts as c a d b.
        int[] start = { 2, 0, 3, 1 };
        swapGame = Make<MiniGameController>("swapGame", uiRoot, c =>
        {
            GameObject back = Node("return", c.transform);
            back.AddComponent<Image>();
            // A private serialized field, set as the scene file sets it.
            typeof(MiniGameController).GetField("ReturnButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(c, back);
            c.Nodes = start.Select((p, i) =>
            {
                GameObject node = Node("node" + i, c.transform);
                node.AddComponent<Image>().sprite = pictures[p];
                return node;
            }).ToArray();
            // These are added while the object is still inactive, so each part's Awake, which
            // registers it with the controller, runs on activation, after Nodes and the fields
            // below are set.
            c.gameObject.AddComponent<MiniGameSwapClick>();
            c.gameObject.AddComponent<MiniGameNormalSwapBehavior>();
            c.gameObject.AddComponent<MiniGameSpriteOrderCompletionCheck>().CorrectSpritesOrder = pictures;
            var done = c.gameObject.AddComponent<MiniGameCompleteSetActivation>();
            done.ActiveGO = new[] { prize };
        });
    }

    static void Show()
    {
        // Child 0 of each key is its light: * when lit and . when off, in key order 0 to 9.
        string lights = string.Concat(pad.btns.Select(b => b.transform.GetChild(0).gameObject.activeSelf ? "*" : "."));
        Console.WriteLine($"  lights {lights}  drawer open: {drawer.activeSelf}  saved flag (1,1,1): {SQLManager.GetInstance().GetOverGuiZi(1, 1, 1)}");
    }

    static void ShowPictures() =>
        Console.WriteLine("  pictures: " + string.Join(" ", swapGame.Nodes.Select(n => n.GetComponent<Image>().sprite.name)));

    static T Make<T>(string name, Transform parent, Action<T> fill = null) where T : Component
    {
        GameObject go = new GameObject(name);
        // Unity defers Awake and OnEnable of components on an inactive object until it is
        // activated, so fill can set fields before they run.
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        T c = go.AddComponent<T>();
        fill?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    static GameObject Node(string name, Transform parent)
    {
        // Returns an existing object of that name when one is found, so asking twice for the same
        // name yields one object; GameObject.Find only sees active objects.
        GameObject found = parent == null ? GameObject.Find(name) : parent.Find(name)?.gameObject;
        if (found != null) return found;
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static Transform Button(string name, Transform parent)
    {
        GameObject go = Node(name, parent);
        go.AddComponent<Button>();
        return go.transform;
    }

    static void Click(GameObject go)
    {
        // Sends the click straight to the object's pointer-click handlers with no raycast, then
        // runs 0.1 of engine time so the frames that follow the click get to run.
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        EngineLoop.RunFor(0.1f);
    }
}

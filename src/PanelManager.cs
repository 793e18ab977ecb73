using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows the panels by name (loaded ones and the scene panels) and keeps the stack of panels
/// opened one over another, so a panel can go back to the one beneath.
/// </summary>
public class PanelManager : MonoBehaviour
{
    static PanelManager instance;

    [Tooltip("Panels opened by name are loaded here from Resources/Prefabs/<name>")]
    public Transform panelRoot;

    Dictionary<string, Transform> panels = new Dictionary<string, Transform>();
    List<Transform> panelStack = new List<Transform>();

    public static PanelManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("PanelManager").AddComponent<PanelManager>();
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Loads the prefab under parent, named after the file, and puts it on top of the stack.
    /// </summary>
    public GameObject LoadOther(string prefabPath, Transform parent)
    {
        GameObject go = load(prefabPath, parent);
        panelStack.Add(go.transform);
        return go;
    }

    GameObject load(string prefabPath, Transform parent)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>(prefabPath), parent);
        go.name = prefabPath.Substring(prefabPath.LastIndexOf('/') + 1);
        addPanel(go.transform);
        return go;
    }

    /// <summary>
    /// Makes a panel of the scene known by its name (scene panels call it when they are built).
    /// </summary>
    public void addPanel(Transform panel)
    {
        panels[panel.name] = panel;
    }

    public Transform GetPanel(string name)
    {
        Transform tr;
        if (panels.TryGetValue(name, out tr) && tr != null)
        {
            return tr;
        }
        return null;
    }

    /// <summary>
    /// Shows the panel known by that name, or loads it. push puts it on the stack so lastPanel
    /// comes back from it; hideLast hides the panel that was on top while it is open.
    /// </summary>
    public void showPanel(string panelName, bool push, bool hideLast)
    {
        Transform last = topPanel();
        Transform panel = GetPanel(panelName);
        if (panel == null)
        {
            panel = load("Prefabs/" + panelName, panelRoot).transform;
        }
        panel.gameObject.SetActive(true);
        panel.SetAsLastSibling();
        if (hideLast && last != null && last != panel)
        {
            last.gameObject.SetActive(false);
        }
        if (push)
        {
            panelStack.Add(panel);
        }
    }

    /// <summary>
    /// Closes the top panel, destroyed so it is built afresh next time, or only hidden with
    /// hideOnly; then shows the panel beneath again unless stayHidden.
    /// </summary>
    public void lastPanel(bool hideOnly = false, bool stayHidden = false)
    {
        Transform top = topPanel();
        if (top == null)
        {
            return;
        }
        panelStack.RemoveAt(panelStack.Count - 1);
        if (hideOnly)
        {
            top.gameObject.SetActive(false);
        }
        else
        {
            Destroy(top.gameObject);
        }
        Transform last = topPanel();
        if (!stayHidden && last != null)
        {
            last.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The top of the stack, after dropping the panels destroyed by their own scripts.
    /// </summary>
    Transform topPanel()
    {
        while (panelStack.Count > 0 && panelStack[panelStack.Count - 1] == null)
        {
            panelStack.RemoveAt(panelStack.Count - 1);
        }
        return panelStack.Count > 0 ? panelStack[panelStack.Count - 1] : null;
    }
}

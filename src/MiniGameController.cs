/*
 * Runs a click-based mini-game: Awake hooks a pointer-click trigger onto each node and builds the
 * click-group lookup, and each accepted click runs every ClickAction handler on the node and its
 * group together before checking completion. The return button's Image.raycastTarget serves as a
 * busy flag, switched off while a click or check runs so that the next one waits. A completed
 * check runs the CompleteAction handlers, can pause the game and passes the check on to parent
 * controllers.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Threading.Tasks;

[DisallowMultipleComponent]
public class MiniGameController : MonoBehaviour
{

    /// <summary>
    /// Controllers whose completion is checked after this one's, recursively through their own
    /// parents.
    /// </summary>
    [Space(10)]
    [SerializeField]
    MiniGameController[] ParentControllers;

    [Space(10)]
    public GameObject[] Nodes;
    [Space(10)]
    [SerializeField]
    private GameObject ReturnButton;
    /// <summary>
    /// Copied into ClickGroupDic in Awake; a duplicate ClickGO makes Dictionary.Add throw.
    /// </summary>
    public ClickGroup[] clickGroup;
    [Space(10)]
    public bool PauseOnComplete;
    [Space(10)]
    public bool CompletionChecksOnUpdate;
    /// <summary>
    /// True checks parents after every check; false checks them only when this controller is
    /// complete.
    /// </summary>
    public bool AlwaysCheckParents = true; //default value 
    [Space(10)]
    public bool NeedAllComplete;

    [Space(10)]
    public bool NodeHasClickEvent = true;

    [Space(10)]
    public bool RecordClickOrder;
    /// <summary>
    /// Zero means no limit on recorded clicks.
    /// </summary>
    public int MaxClickOrderCount = 0;
    bool Pause;

    /// <summary>
    /// Combined with All or Any according to NeedAllComplete; an empty list means the game is never
    /// complete.
    /// </summary>
    public List<Predicate<MiniGameController>> MiniGameCompletionChecks = new List<Predicate<MiniGameController>>();
    /// <summary>
    /// All must pass for a click to count; an empty list accepts every click.
    /// </summary>
    public List<Predicate<GameObject>> MiniGameClickChecks = new List<Predicate<GameObject>>();
    public bool ReInitiateClickOrderWhenFull = true;
    [NonSerialized] public List<GameObject> ClickOrder = new List<GameObject>();
    public Dictionary<GameObject, GameObject[]> ClickGroupDic = new Dictionary<GameObject, GameObject[]>();
    /// <summary>
    /// Each handler is invoked separately in Click so that every returned task is awaited, not just
    /// the last one.
    /// </summary>
    public event Func<GameObject, Task> ClickAction;
    public event Func<Task> CompleteAction;
    public event Action<GameObject> SQLSaveAction;
    public event Action SQLLoadAction;
    public event Action StartSetUpAction;
    public event Action DisableSetUpAction;
    public event Action EnableSetUpAction;

    #region Initialization
    private void Awake()
    {
        foreach (GameObject node in Nodes)
        {
            // Adds the trigger when it is missing so that GetComponent below never returns null.
            if (node.GetComponent<EventTrigger>() == null)
            {
                node.AddComponent<EventTrigger>();
            }
            if (NodeHasClickEvent)
            {
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerClick;
                entry.callback.AddListener((e) => OnPointerClick(node));
                node.GetComponent<EventTrigger>().triggers.Add(entry);
            }
        }

        foreach (ClickGroup gp in clickGroup)
        {
            // A group member gets clicked together with its ClickGO but is not checked for
            // legality or recorded in ClickOrder.
            ClickGroupDic.Add(gp.ClickGO, gp.GroupGOs);
        }
    }

    private void Start()
    {
        // Setup handlers run before loading.
        StartSetUpAction?.Invoke();
        SQLLoadAction?.Invoke();
    }

    public void OnEnable()
    {
        EnableSetUpAction?.Invoke();
    }

    private void OnDisable()
    {
        DisableSetUpAction?.Invoke();
    }
    #endregion

    #region Action perform when player clicked, and check completion.
    private async void Update()
    {
        // Like a click, the check waits for the one before it to finish and stops once paused.
        if (CompletionChecksOnUpdate && !Pause && ReturnButton.GetComponent<Image>().raycastTarget)
        {
            ReturnButton.GetComponent<Image>().raycastTarget = false;
            await CheckCompletion();
            ReturnButton.GetComponent<Image>().raycastTarget = true;
        }
    }

    async void OnPointerClick(GameObject go)
    {
        if (ReturnButton.GetComponent<Image>().raycastTarget && !Pause && IsLegalClick(go))
        {
            ReturnButton.GetComponent<Image>().raycastTarget = false;
            if (RecordClickOrder)
            {
                // Example: with MaxClickOrderCount 3 and three recorded clicks, the click is not
                // recorded; CheckCompletion may start a new list afterwards.
                if (MaxClickOrderCount == 0 || ClickOrder.Count < MaxClickOrderCount)
                    ClickOrder.Add(go);
            }
            List<Task> tasks = new List<Task>();
            tasks.Add(Click(go));
            if (ClickGroupDic.ContainsKey(go))
            {
                foreach (GameObject g in ClickGroupDic[go])
                    tasks.Add(Click(g));
            }
            // Completion is checked only after every click handler has finished.
            await Task.WhenAll(tasks);
            await CheckCompletion();
            ReturnButton.GetComponent<Image>().raycastTarget = true;
        }
    }

    public async Task Click(GameObject go)
    {
        {
            List<Task> tasks = new List<Task>();
            if (ClickAction != null)
            {
                foreach (Func<GameObject, Task> d in ClickAction.GetInvocationList())
                {
                    tasks.Add(d(go));
                }
            }
            await Task.WhenAll(tasks);
        }
        // Saving happens after all click handlers have finished.
        SQLSaveAction?.Invoke(go);
    }

    public bool IsLegalClick(GameObject go)
    {
        if (MiniGameClickChecks.Count != 0)
        {
            // All stops at the first predicate that returns false.
            return MiniGameClickChecks.All(n => n(go));
        }
        return true;
    }

    #endregion

    #region Mission complete related
    public bool IsComplete
    {
        get
        {
            if (MiniGameCompletionChecks.Count != 0)
            {
                if (NeedAllComplete)
                {
                    return MiniGameCompletionChecks.All(n => n(this));
                }
                else
                {
                    return MiniGameCompletionChecks.Any(n => n(this));
                }
            }
            // With no predicates, the game never counts as complete.
            return false;
        }
    }
    async Task CheckCompletion()
    {
        List<Task> tasks = new List<Task>();
        if (IsComplete)
        {
            if(CompleteAction != null)
            {
                foreach (Func<Task> d in CompleteAction.GetInvocationList())
                {
                    tasks.Add(d());
                }
            }
            if (PauseOnComplete)
            {
                // Nothing shown clears Pause, so after this, clicks and Update checks are ignored.
                Pause = true;
            }
        }
        if (AlwaysCheckParents)
        {
            foreach (MiniGameController parent in ParentControllers)
            {
                tasks.Add(parent.CheckCompletion());
            }
        }
        else
        {
            // Re-evaluated after the completion handlers have started, so the result can differ
            // from the first call.
            if (IsComplete)
            {
                foreach (MiniGameController parent in ParentControllers)
                {
                    tasks.Add(parent.CheckCompletion());
                }
            }
        }
        await Task.WhenAll(tasks);
        // Example: recording on, MaxClickOrderCount 3, three clicks stored and
        // ReInitiateClickOrderWhenFull true give a fresh list; anything holding the old list keeps
        // its contents.
        if (RecordClickOrder && MaxClickOrderCount != 0 && MaxClickOrderCount <= ClickOrder.Count && ReInitiateClickOrderWhenFull)
        {
            ClickOrder = new List<GameObject>();
        }
    }

    /// <summary>
    /// Serializable so groups can be set in the inspector.
    /// </summary>
    [Serializable]
    public class ClickGroup
    {
        public GameObject ClickGO;
        public GameObject[] GroupGOs;
    }
    #endregion

}

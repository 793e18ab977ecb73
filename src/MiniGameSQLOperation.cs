using UnityEngine;

/// <summary>
/// Loads the nodes from the save store when the controller starts and saves a node after each
/// click, under Key in LevelInGame and SceneInLevel.
/// </summary>
public abstract class MiniGameSQLOperation : MonoBehaviour
{
    public MiniGameController controller;

    public string Key;
    public int LevelInGame;
    public int SceneInLevel;

    protected void Awake()
    {
        if (controller == null)
        {
            controller = GetComponent<MiniGameController>();
        }
        controller.SQLLoadAction += Load;
        controller.SQLSaveAction += Save;
    }

    public abstract void Load();

    public abstract void Save(GameObject go);
}

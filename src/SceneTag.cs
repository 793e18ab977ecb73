/*
 * Holds five public GameObject references set in the inspector; no methods.
 */
using UnityEngine;

public class SceneTag : MonoBehaviour
{
    public GameObject 命案现场客厅;
    public GameObject 命案现场厕所;
    public GameObject 议员走廊;
    public GameObject 议员书房;
    public GameObject 议员女儿房间;
}

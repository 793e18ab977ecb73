/*
 * Holds three inspector-assigned GameObject references; the class has no methods.
 */
using UnityEngine;

public class Scene2GuiziTag : MonoBehaviour
{
    public GameObject 柜子锁;
    public GameObject 柜子内部管道;
    public GameObject 洗漱台;
}

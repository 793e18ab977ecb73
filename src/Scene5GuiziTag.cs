/*
 * Holds six inspector-assigned GameObject references; the class has no methods.
 */
using UnityEngine;

public class Scene5GuiziTag : MonoBehaviour
{
    public GameObject 电脑机箱;  
    public GameObject 毛绒熊;
    public GameObject 玩具钢琴;
    public GameObject 电脑桌柜子;
    public GameObject 衣柜柜子;
    public GameObject 梳妆柜;


}

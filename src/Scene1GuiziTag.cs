/*
 * Holds seventeen public GameObject fields, assigned in the inspector, each naming one object of
 * its scene; the class has no methods, so it only stores these references.
 */
using UnityEngine;

public class Scene1GuiziTag : MonoBehaviour
{
    public GameObject 地板上的垃圾;
    public GameObject 水槽旁的垃圾;
    public GameObject 灶台旁的垃圾;
    public GameObject 入口旁花瓶;
    public GameObject 冰箱门上便签;
    public GameObject 餐桌;
    public GameObject 墙上地图;
    public GameObject 办公桌;
    public GameObject 保险柜;
    public GameObject 有花的花瓶;
    public GameObject 书柜锁;
    public GameObject 书柜;
    public GameObject 医疗箱锁;
    public GameObject 医疗箱;
    public GameObject 床头柜;
    public GameObject 沙发左;
    public GameObject 沙发右;
    
}

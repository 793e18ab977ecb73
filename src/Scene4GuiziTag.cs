/*
 * Holds eleven public GameObject references, assigned in the inspector, for objects in its scene;
 * the class has no methods.
 */
using UnityEngine;

public class Scene4GuiziTag : MonoBehaviour
{
    public GameObject 大衣;
    public GameObject 电脑桌抽屉;
    public GameObject 沙发;
    public GameObject 有血的花瓶;
    public GameObject 掉下的画;
    public GameObject 玫瑰花瓶;
    public GameObject 机关书及旋转机关;
    public GameObject 墙上暗格_关;
    public GameObject 墙上暗格_开;
    public GameObject 放书谜题;
    public GameObject 保险柜;

}

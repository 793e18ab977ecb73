/*
 * Holds one inspector-assigned GameObject reference; the class has no methods.
 */
using UnityEngine;

public class Scene3GuiziTag : MonoBehaviour {
    public GameObject 电话;
}

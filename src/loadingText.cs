/*
 * Loops a typed "....." on this Text: every kill of the one-second tween restarts it, and
 * OnDestroy clears that hook to end the loop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class loadingText : MonoBehaviour {
    Text label;
    Tweener dotsTween;
	// Use this for initialization
	void Start () {
        label = transform.GetComponent<Text>();
        over();
    }
    void over()
    {
        label.text = string.Empty;
        dotsTween = label.DOText(".....", 1).OnKill(over);

    }
    private void OnDestroy()
    {
        dotsTween.OnKill(null);
    }
}

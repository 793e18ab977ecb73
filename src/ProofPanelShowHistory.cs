/*
 * Shows the proof history text from ProofHistoryManager when the object starts and every time it
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProofPanelShowHistory : MonoBehaviour
{

    private void Start()
    {
        transform.GetComponent<Text>().text = ProofHistoryManager.Instance.GetHistory();  
    }
    private void OnEnable()
    {
        transform.GetComponent<Text>().text = ProofHistoryManager.Instance.GetHistory();
    }
}

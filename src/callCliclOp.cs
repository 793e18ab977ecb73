using UnityEngine;
public class callCliclOp : MonoBehaviour
{
    public GameObject go;
	// Use this for initialization
	void Start ()
    {
        // Simulates a click on the "click" child of the target cabinet at startup.
        go.GetComponent<open_guizi>().Click(go.transform.Find("click"));
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}

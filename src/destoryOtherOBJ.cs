using UnityEngine;

/// <summary>
/// Destroys obj once, when this component starts.
/// </summary>
public class destoryOtherOBJ : MonoBehaviour {

  
    public GameObject obj;
 

    // Use this for initialization
    void Start () {
        Destroy(obj);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}

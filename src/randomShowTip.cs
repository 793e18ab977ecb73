using UnityEngine;

/// <summary>
/// Hides every tip in items and then shows one of them picked at random.
/// </summary>
public class randomShowTip : MonoBehaviour {

	// Use this for initialization
	void Start () {
        for(int i=0;i< items.Length;i++)
        {
            items[i].gameObject.SetActive(false);
        }

        // The int overload excludes the maximum, so the index is 0 to Length-1; with an empty
        // array it returns 0 and the range check below skips showing anything.
        int index = Random.Range(0,items.Length);

        if(index>=0 && index < items.Length)
        {
            items[index].gameObject.SetActive(true);
        }



    }
	
	// Update is called once per frame
	void Update () {

    }
    public Transform[] items;
}

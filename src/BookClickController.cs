/*
 * Runs a shelf of clickable books. Start restores each book's state and the click sequence from
 * JSON stored under ClickBookOrder and ClickBookState. ClickBookScript reports each finished move
 * through BookClick, which records it, saves both lists and fires the Click object once the
 * sequence equals AnswerClickOrder. Restart resets the books, both lists and storage together, so
 * a reload resumes exactly where the player left off.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.EventSystems;

public class BookClickController : MonoBehaviour {

    public int[] AnswerClickOrder;
    List<int> ClickOrder;
    List<int> BookStates;

    public GameObject Click;
    public GameObject RestartBtn;

	// Use this for initialization
	void Start () {
        var s = SQLManager.GetInstance()
            .GetOtherInfo("ClickBookOrder", string.Empty, 3, 3);
        var t = SQLManager.GetInstance()
            .GetOtherInfo("ClickBookState", string.Empty, 3, 3);
        // An empty stored string means nothing has been saved yet; the default state list has six
        // zero entries, one per book index.
        if (s == string.Empty) {
            ClickOrder = new List<int>();
        } else {
            ClickOrder = JsonConvert.DeserializeObject<List<int>>(s);
        }
        if (t == string.Empty) {
            BookStates = new List<int>(new int[] { 0, 0, 0, 0, 0, 0 });
        } else {
            BookStates = JsonConvert.DeserializeObject<List<int>>(t);
        }

        // The last two children are skipped by childCount - 2; book i reads BookStates[i], so
        // sibling order must match the saved state order.
        for (int i = 0; i < transform.childCount - 2; i++) {
            transform.GetChild(i).GetComponent<ClickBookScript>().SetState(BookStates[i]);
        }

        if(ClickOrder.Count > 0) {
            RestartBtn.SetActive(true);
        } else {
            RestartBtn.SetActive(false);
        }
    }

    public void BookClick(int index, int state) {

        // index is the book's sibling index, so clicking the same book twice adds it twice.
        ClickOrder.Add(index);
        BookStates[index] = state;
        RestartBtn.SetActive(true);
        SQLManager.GetInstance().SetOtherInfo(
            "ClickBookOrder",
            JsonConvert.SerializeObject(ClickOrder), 3, 3);
        SQLManager.GetInstance().SetOtherInfo(
            "ClickBookState",
            JsonConvert.SerializeObject(BookStates), 3, 3);
        // The whole order must match exactly: with answer {2,0,1}, only clicks 2, 0, 1 with
        // nothing before them match, and once the list is longer than the answer it cannot match
        // again until Restart clears it.
        if (ClickOrder.SequenceEqual(AnswerClickOrder)) {
            Click.SetActive(true);
            var pointer = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute<IPointerClickHandler>(Click, pointer,
                ExecuteEvents.pointerClickHandler);
        }
    }

    public void Restart() {
        // Ignored while a book is animating, as that book blocks every book's Restart; books
        // already in state 0 ignore Restart and stay 0 below.
        if (ClickBookScript.IsActing) return;
        for(int i = 0; i < transform.childCount - 2; i++) {
            transform.GetChild(i).GetComponent<ClickBookScript>().Restart();
        }
        // The lists are replaced only after every book has reset, and storage is then overwritten
        // with these empty defaults.
        BookStates = new List<int>(new int[] { 0, 0, 0, 0, 0, 0 });
        ClickOrder = new List<int>();
        RestartBtn.SetActive(false);
        SQLManager.GetInstance().SetOtherInfo(
            "ClickBookOrder",
            JsonConvert.SerializeObject(ClickOrder), 3, 3);
        SQLManager.GetInstance().SetOtherInfo(
            "ClickBookState",
            JsonConvert.SerializeObject(BookStates), 3, 3);
    }
}

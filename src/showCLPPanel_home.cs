/*
 * Shows collected items as horizontal pages. init moves each item named in the comma-separated
 * allclpItems preference from itemRoot into content and widens content to fit. The last and next
 * buttons slide content by one page width at a time. Buttons are hidden while a slide runs, and
 * showBtn shows them again when the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class showCLPPanel_home : MonoBehaviour {

	public Transform content;
	public Transform close;
	public Transform itemRoot;
	public Transform lastBtn;
	public Transform nextBtn;
	int cur_maxShow = 0;
	float weight = 635;
	public Dictionary<string,int> dictInfo = new Dictionary<string, int>();
	/// <summary>
	/// Starts at 1 and grows by one per item moved, so it is one more than the item count; paging
	/// runs from page 1 to page index.
	/// </summary>
	int index = 1;
	void Start () {
		NewEventInterface.AddOnEvent(close, new NewEventInterface.callBC(Click));
		NewEventInterface.AddOnEvent(lastBtn, new NewEventInterface.callBC(Click));
		NewEventInterface.AddOnEvent(nextBtn, new NewEventInterface.callBC(Click));
		init ();
	}
	void Click(Transform tr){
		audioManager.GetInstance ().PlaySoundEffect ("music/btnCommon");
		if (tr == close) {
			DestroyObject (gameObject);
		} else if (tr == lastBtn) {
			heidBtn ();
			cur_maxShow--;
			// Clamps the page to 1..index, so a press at either end replays the slide to the same
			// page.
			if (cur_maxShow < 1) {
				cur_maxShow = 1;
			}
			move ();
		} else if (tr == nextBtn) {
			heidBtn ();
			cur_maxShow++;
			if (cur_maxShow > index) {
				cur_maxShow = index;
			}
			move ();
		}
	}
	void move() {
		// Page n sits at x = -635 * (n - 1); page 3, for example, moves content to -1270.
		content.DOLocalMoveX (- (weight * (cur_maxShow - 1)), 0.5f).OnKill (() => {
			showBtn();
		});
	}
	void heidBtn() {
		lastBtn.gameObject.SetActive (false);
		nextBtn.gameObject.SetActive (false);
	}
	void showBtn() {
		// With no items moved (index 1), both buttons stay hidden.
		if (index == 1) {
			lastBtn.gameObject.SetActive (false);
			nextBtn.gameObject.SetActive (false);
			return;
		}
		if (cur_maxShow == index) {
			lastBtn.gameObject.SetActive (true);
			nextBtn.gameObject.SetActive (false);
		} else if (cur_maxShow == 1) {
			lastBtn.gameObject.SetActive (false);
			nextBtn.gameObject.SetActive (true);
		} else {
			lastBtn.gameObject.SetActive (true);
			nextBtn.gameObject.SetActive (true);
		}
	}
	void init() {
		index = 1;
		string str = PlayerPrefs.GetString("allclpItems",string.Empty);
		string[] strs = str.Split (',');
		for (int i = 0; i < strs.Length; i++) {
			// Empty entries, from an empty preference or a trailing comma, are skipped.
			if (strs [i] == string.Empty) {
				continue;
			}
			// Each name must match a child of itemRoot; SetParent with false keeps the item's
			// local layout values rather than its world position.
			Transform tr = itemRoot.Find (strs [i]);
			tr.SetParent (content, false);
			tr.gameObject.SetActive (true);
			print (strs [i]);
			index++;
		}

		if (index > 0) {
			cur_maxShow = 1;
		}
		// Content width is index pages of 635 each, and it is scrolled back to the first page.
		content.GetComponent<RectTransform> ().sizeDelta = new Vector2 (weight * (index), content.GetComponent<RectTransform> ().sizeDelta.y);
		content.localPosition = new Vector2 (0, content.localPosition.y);
		showBtn ();
	}
}

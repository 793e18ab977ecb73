/*
 * Shows the achievement panel. Awake maps each entry's object name to the text that marks it as
 * earned, then init checks every child of content against the string saved under CJManagerText and
 * shows its yes or no mark. showDetail fades in a text popup, waits on a timer and fades it out; a
 * new call stops the running fades and timer first. The static instance points to the latest
 * panel, and the close button destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class showCJPanel_home : MonoBehaviour {

	public Transform content;
	public Transform close;
	public Text showText;
	public Image showTextbg;
	Tweener tweener;
	Tweener tweener2;
	Tweener imageTween1;
	Tweener imageTween2;
	int timeID = 0;
	int curShowDetailID = 0;
	public static showCJPanel_home instance;
	/// <summary>
	/// The key is a child's name under content and the value is the text searched for in the saved
	/// string; every child of content needs a key here, or the lookup in init throws.
	/// </summary>
	public Dictionary<string,string> dictInfo = new Dictionary<string, string>();
	void Awake () {
		instance = this;
		NewEventInterface.AddOnEvent(close, new NewEventInterface.callBC(Click));

		dictInfo.Add("视频达人","视频达人");
		dictInfo.Add("神仙救我","神仙救我");
		dictInfo.Add("天降提示","天降提示");
		dictInfo.Add("金主","充值任意金额");
		dictInfo.Add("初遇死神","deadOnceTime");
		dictInfo.Add("死神茶会","dead_5_Time");
		dictInfo.Add("高空坠物","高空坠物");
		dictInfo.Add("电话有毒","打电话猝死");
		dictInfo.Add("无限循环","无限循环");
		dictInfo.Add("凶灵索命","凶灵索命");
		dictInfo.Add("我全要","我全都要");
		dictInfo.Add("游戏达人","游戏达人");
		dictInfo.Add("搜寻达人","搜寻达人");
		dictInfo.Add("收集癖",  "收集癖");
		dictInfo.Add("鉴赏家",  "精品游戏鉴赏家");
		dictInfo.Add("共建人",  "精品游戏共建人");
		init ();
	}
	void Click(Transform tr){
		audioManager.GetInstance ().PlaySoundEffect ("music/btnCommon");
		if (tr == close) {
			DestroyObject (gameObject);
		} 
	}

	public void showDetail(int id) {
		showText.text = otherInfo.getInfo (id);
		// Killing tweener still runs its OnKill, which schedules a hide timer; the timer cancel
		// below comes after it, so that new timer is dropped too.
		if (tweener != null) {
			tweener.Kill (false);
			imageTween1.Kill (false);
		}
		if (timeID != 0) {
			timerManager.GetInstance ().cancelTimer (timeID);
		}
		if (tweener2 != null) {
			tweener2.Kill (false);
			imageTween2.Kill (false);
		}
		imageTween1 = showTextbg.DOFade (1, 1);
		// When the one-second fade-in ends, a timer with delay 3 starts, and after it both the
		// text and its background fade out over one second.
		tweener = showText.DOFade (1, 1).OnKill (() => {
			timeID = timerManager.GetInstance ().addTimer (3, (int timerID,object userData) => {
				tweener2 = showText.DOFade (0, 1);
				imageTween2 = showTextbg.DOFade (0, 1);
				// Clearing timeID marks that no hide is pending, so the next call skips the
				// cancel.
				timeID = 0;
			});
		});
	}
	void OnDestroy() {
		// Ends a pending fade-in first, since its end starts the hide timer.
		if (tweener != null) {
			tweener.Kill (false);
		}
		if (timeID != 0) {
			timerManager.GetInstance ().cancelTimer (timeID);
		}
	}
	/// <summary>
	/// An entry counts as earned when the saved string contains its value anywhere, as a substring
	/// match.
	/// </summary>
	void init() {
		string str = PlayerPrefs.GetString ("CJManagerText", string.Empty);
		int earned = 0;
		for (int i = 0; i < content.childCount; i++) {
			Transform tr = content.GetChild (i);
			string need = dictInfo[tr.name];
			if (str.Contains (need)) {
				earned++;
				tr.Find("yes").gameObject.SetActive(true);
				tr.Find("no").gameObject.SetActive(false);
			} else {
				tr.Find("no").gameObject.SetActive(true);
				tr.Find("yes").gameObject.SetActive(false);
			}
		}
		// All 15 are earned when every entry but the hidden one of the top-tier pair is; with both of
		// the pair stored, one of them is not counted.
		if (earned - (str.Contains ("精品游戏鉴赏家") && str.Contains ("精品游戏共建人") ? 1 : 0) == 15) {
			transform.Find ("root/AllCJ").gameObject.SetActive (true);
		}
		// Only one of the top-tier pair is shown; when both are stored, the later check wins and
		// 共建人 is left visible.
		if (str.Contains ("精品游戏鉴赏家")) {
			content.Find("共建人").gameObject.SetActive(false);
			content.Find ("鉴赏家").gameObject.SetActive (true);
		}
		if (str.Contains ("精品游戏共建人")) {
			content.Find("共建人").gameObject.SetActive(true);
			content.Find ("鉴赏家").gameObject.SetActive (false);
		}
	}
}

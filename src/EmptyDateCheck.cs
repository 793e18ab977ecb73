using UnityEngine;
using System;
using UnityEngine.UI;

public class EmptyDateCheck : MiniGameCompletionCheck
{
	/// <summary>
	/// 需要筛选信息的Text数组
	/// </summary>
	public Text[] text;

	public override bool Check(MiniGameController controller)
	{
		int cen = Convert.ToInt32(text[0].text);
		//1是百位
		int month = Convert.ToInt32(text[1].text) * 10 + Convert.ToInt32(text[2].text);
		//2是个0
		int day = Convert.ToInt32(text[3].text) * 10 + Convert.ToInt32(text[4].text);

		// The five texts must hold digits, or Convert throws. For example, texts 1,0,3,0,6 give
		// cen 1, month 3 and day 6, which returns true.
		if (cen > 1) { return true; }
		if (cen == 1 && month > 3) { return true; }
		if (cen == 1 && month == 3 && day > 5) { return true; }
		if (cen == 0 && month < 11) { return true; }



		return false;
	}
}

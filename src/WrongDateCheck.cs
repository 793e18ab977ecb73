using UnityEngine;
using System;
using UnityEngine.UI;

public class WrongDateCheck : MiniGameCompletionCheck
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

		// month runs from 1 to 12 and day from 1 to 31. A true result marks the date as wrong.
		if (month > 12 || month == 0 ) { return true; }
		if (day > 31 || day == 0) { return true; }

		if(day == 31) 
		{ 
			if(month == 2 || month == 4 || month == 6 || month == 9 || month == 11) 
			{ return true; } 
        }
        if (day > 29 && month == 2) { return true; }
        // Day 29 of month 2 passes only when cen is 2 or 6.
        if (day == 29 && month == 2 && cen != 2 && cen != 6) { return true; }

        return false;
	}
}

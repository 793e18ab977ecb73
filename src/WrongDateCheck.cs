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
		int two = Convert.ToInt32(text[1].text) * 10 + Convert.ToInt32(text[2].text);
		//2是个0
		int one = Convert.ToInt32(text[3].text) * 10 + Convert.ToInt32(text[4].text);

		// two acts as a month from 1 to 12 and one as a day from 1 to 31. A true result marks the
		// date as wrong.
		if (two > 12 || two == 0 ) { return true; }
		if (one > 31 || one == 0) { return true; }

		if(one == 31) 
		{ 
			if(two == 2 || two == 4 || two == 6 || two == 9 || two == 11) 
			{ return true; } 
        }
        if (one > 29 && two == 2) { return true; }
        // Day 29 of month 2 passes only when cen is 2 or 6.
        if (one == 29 && two == 2 && cen != 2 && cen != 6) { return true; }

        return false;
	}
}

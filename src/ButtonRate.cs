/*
 * After the base click handling, calls CUtils.RateGame on click.
 */
using UnityEngine;

public class ButtonRate : MyButton
{
	public override void OnButtonClick()
	{
		base.OnButtonClick();

        CUtils.RateGame();
	}
}

/*
 * On click, loads the scene at gotoIndex, through the screen fader if chosen.
 */
using UnityEngine;

public class ButtonPlay : MyButton
{
	public bool useScreenFader;
    public int gotoIndex = 1;

	public override void OnButtonClick()
	{
		base.OnButtonClick();

		CUtils.LoadScene(gotoIndex, useScreenFader);
	}
}

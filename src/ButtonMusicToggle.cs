/*
 * Toggle button that starts from the saved music state and passes IsOn to MusicSettings after base
 * handling.
 */
using EllaNex.Analytics.Controller.Managers;

using UnityEngine;

public class ButtonMusicToggle : TButton
{
	protected override void Start()
	{
		base.Start();
		this.IsOn = MusicSettings.isEnabled;
	}

	public override void OnButtonClick()
	{
		base.OnButtonClick();
		MusicSettings.ChangeMusicEnable(IsOn);
	}
}

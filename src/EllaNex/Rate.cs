/*
 * A UI button forwards each click to RateManager.Rate, which opens a store page URL built from the
 * androidPackageID field of the RateManager singleton instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SCore;
namespace EllaNex{ 
[RequireComponent(typeof(Button))]
public class ButtonRate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The listener is added in code, so none has to be set in the Inspector; RequireComponent
		// makes sure the Button is there.
		this.GetComponent<Button>().onClick.AddListener(OnClick);

	}

	// Update is called once per frame
	void Update () {

	}

	public void OnClick()    {
		RateManager.Rate();
	}
}

[RequireComponent(typeof(IServiceLoadingStep))]
public class RateManager : MonoBehaviourSingleton<RateManager>{
	public static event Action RateClickedEvent;

	public string androidPackageID;
	public string iosAppID;
	public string blackberryAppID;
	public string macAppID;

	public static void Rate(){
      		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Instance.androidPackageID);
	}
}
}

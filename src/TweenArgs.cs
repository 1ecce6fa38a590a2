/*
 * Serializable set of iTween loop type, speed and easing that can be edited in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class TweenArgs {
	public iTween.LoopType loopType;
	public float speed = 0.7f;
	public iTween.EaseType easeType = iTween.EaseType.linear;
}

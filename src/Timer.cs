using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay in real time, so it fires even while Time.timeScale is 0. The
/// owner runs the wait; if the owner ends first, the action never runs.
/// </summary>
public static class Timer
{
    public static void Schedule(MonoBehaviour owner, float seconds, Action action)
    {
        owner.StartCoroutine(Run(seconds, action));
    }

    private static IEnumerator Run(float seconds, Action action)
    {
        yield return new WaitForSecondsRealtime(seconds);
        action();
    }
}

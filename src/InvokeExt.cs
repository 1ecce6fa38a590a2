/*
 * Extension methods that call an Action with zero to three arguments only when it is not null, so
 * an unsubscribed event or a missing optional callback is skipped silently.
 */
using System;
using UnityEngine;

public static class InvokeExt
{

	public static void SafeInvoke(this Action invokeTarget)
	{
		if (invokeTarget != null) invokeTarget.Invoke();
	}
	
	public static void SafeInvoke<T>(this Action<T> invokeTarget, T arg)
	{
		if (invokeTarget != null) invokeTarget.Invoke(arg);
	}
	
	public static void SafeInvoke<T1, T2>(this Action<T1, T2> invokeTarget, T1 arg1, T2 arg2)
	{
		if (invokeTarget != null) invokeTarget.Invoke(arg1, arg2);
	}
	
	public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> invokeTarget, T1 arg1, T2 arg2, T3 arg3)
	{
		if (invokeTarget != null) invokeTarget.Invoke(arg1, arg2, arg3);
	}
}

/*
 * Calls a three-argument action, doing nothing when the action is null.
 */
using System;

public static partial class Extensions
{
	public static void Execute<T1, T2, T3>(this Action<T1, T2, T3> _action, T1 _arg1, T2 _arg2, T3 _arg3)
	{
		if (_action != null) _action(_arg1, _arg2, _arg3);
	}
}

using System;
using Ex = System.Linq.Expressions.Expression;
using System.Reflection;

/// <summary>
/// Delegates made at run time.
/// </summary>
public static class Delegates
{
    /// <summary>
    /// A handler of the event's own delegate type that ignores its arguments and calls _call.
    /// </summary>
    public static Delegate Make(EventInfo _event, Action _call)
    {
        ParameterInfo[] parameters = _event.EventHandlerType.GetMethod("Invoke").GetParameters();
        var arguments = Array.ConvertAll(parameters, _parameter => Ex.Parameter(_parameter.ParameterType));
        return Ex.Lambda(_event.EventHandlerType, Ex.Invoke(Ex.Constant(_call)), arguments).Compile();
    }
}

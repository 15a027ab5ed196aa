// Stand-in for EasyButtons' ButtonAttribute: marks a method for an inspector button; nothing is drawn.
using System;

namespace EasyButtons
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ButtonAttribute : Attribute
    {
    }
}

using System;

namespace Mimenia.SDK.Internal
{
    /// <summary>
    /// Stands for the inspector attribute of the same name when the inspector plug-in is absent: it
    /// does nothing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class HideMonoScriptAttribute : Attribute
    {
    }
}

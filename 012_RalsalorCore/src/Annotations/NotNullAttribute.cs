using System;

namespace Ralsalor.Core.Annotations
{
    /// <summary>
    /// Marks a field, parameter, property or return value that is never null, for code analysis.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
                    AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Event)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}

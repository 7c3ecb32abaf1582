#if NETSTANDARD2_0 || NETFRAMEWORK
namespace System.Runtime.CompilerServices;

using System.ComponentModel;

/// <summary>Used to indicate a struct is a readonly struct.</summary>
/// <remarks>Not intended to be referenced directly from user code.</remarks>
[EditorBrowsable(EditorBrowsableState.Never)]
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
internal sealed class IsReadOnlyAttribute : Attribute
{
}
#endif

using System;

namespace Ralsalor.Core.MarkerComponents
{
    /// <summary>
    /// Where the content of a component comes from: a text or a variable sequence.
    /// </summary>
    public interface IComponentDataSource : ICloneable
    {
    }
}

using System;

namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Doubleside MarkerGridDimension
    /// </summary>
    public interface IDoubleSideMarkerGridDimension : IMarkerGridDimension, ICloneable
    {
        /// <summary>
        /// Back Side IMarkerGridDimension
        /// </summary>
        IMarkerGridDimension BackSide { get; }
    }
}

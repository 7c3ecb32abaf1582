using Norbeza.Core.Components.Enums;

namespace Ralsalor.Common.Services
{
    /// <summary>
    /// The result can differ from the alignment passed in, because vertical alignment and
    /// orientation also count.
    /// </summary>
    public interface IDetermineAlignmentService
    {
        /// <summary>
        /// Server determines an alignment based on other properties
        /// </summary>
        /// <param name="alignment"></param>
        /// <param name="vAlignment"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        Alignment DetermineFor(Alignment alignment, VAlignment vAlignment, Orientation orientation);
    }
}

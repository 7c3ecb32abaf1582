/*
 * A frame line value with a nullable decimal thickness, which may be absent.
 */
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Common.Models
{
    public interface IFrameLineModel
    {
        FrameLine Line { get; set; }
        decimal? Thickness { get; set; }
    }
}

/*
 * Absolute start, end and length of an element, plus the bounds of its content, which are
 * inclusive at both ends.
 */
namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    public interface IAbsolutePositionModel
    {
        int AbsoluteStartPosition { get; }

        int AbsoluteEndPosition { get; }

        /// <summary>Inclusive</summary>
        int AbsoluteContentStartPosition { get; }
        /// <summary>Inclusive</summary>
        int AbsoluteContentEndPosition { get; }

        int AbsoluteLength { get; }
    }
}

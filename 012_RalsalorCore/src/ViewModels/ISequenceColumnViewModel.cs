/*
 * A column for a sequence target, with visibility, area, position, size, a sequence format, and
 * barcode and enabled flags. Position, size and area have getters only, so SetColumnCoordinates
 * sets all five in one call.
 */
using Ralsalor.Core.Views.Behavior;
using System.Windows;

namespace Ralsalor.Core.ViewModels
{
    public interface ISequenceColumnViewModel : IColumnViewModel
    {
        Visibility Visibility { get; }

        int Area { get; }

        int Height { get; }

        int Left { get; }

        int Top { get; }

        int Width { get; }

        ISequenceFormat SequenceFormat { get; }

        void SetColumnCoordinates(int width, int height, int top, int left, int actualArea);

        bool IsBarcode { get; }

        bool IsEnabled { get; }
    }
}

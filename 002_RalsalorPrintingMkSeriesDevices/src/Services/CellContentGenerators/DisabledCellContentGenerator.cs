/*
 * Handles grid cells whose settings are disabled settings by supplying no content: GenerateContent
 * returns null for any settings it gets, without checking their type.
 */
using System.Windows;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Services.CellContentGenerators
{
    public class DisabledCellContentGenerator : ICellContentGenerator
    {
        public bool IsSupported(IGridComponentSettings settings)
        {
            return settings is IDisabledSettings;
        }

        public FrameworkElement GenerateContent(IGridComponentSettings settings)
        {
            return null;
        }
    }
}

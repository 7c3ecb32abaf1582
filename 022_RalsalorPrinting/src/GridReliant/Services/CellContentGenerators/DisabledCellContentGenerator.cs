/*
 * Handles disabled cells: IsSupported claims any IDisabledSettings and GenerateContent always
 * returns null, so such cells get no content.
 */
using System.Windows;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Printing.GridReliant.Services.CellContentGenerators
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

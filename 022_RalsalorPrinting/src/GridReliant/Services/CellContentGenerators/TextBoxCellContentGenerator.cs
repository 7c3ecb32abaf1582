/*
 * Represents text-box cells with a fixed vector icon that ignores the settings, so every text-box
 * cell shows the same shape.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Printing.GridReliant.Services.CellContentGenerators
{
    public class TextBoxCellContentGenerator : ICellContentGenerator
    {
        public bool IsSupported(IGridComponentSettings settings)
        {
            // Any ITextBoxSettings matches, whatever its contents.
            return settings is ITextBoxSettings;
        }

        public FrameworkElement GenerateContent(IGridComponentSettings settings)
        {
            // Return text-box icon
            return new Path
            {
                Stretch = Stretch.Uniform,
                MaxHeight = 32,
                Fill = Brushes.Black,
                Data = Geometry.Parse("M1409 1280q0 13-10 23l-50 50q-10 10-23 10t-23-10l-393-393-393 393q-10 10-23 10t-23-10l-50-50q-10-10-10-23t10-23l393-393-393-393q-10-10-10-23t10-23l50-50q10-10 23-10t23 10l393 393 393-393q10-10 23-10t23 10l50 50q10 10 10 23t-10 23l-393 393 393 393q10 10 10 23zM16 1380v-1522h1920v1522q0 40-28 68t-68 28h-1792q-40 0-68-28t-28-68zm1408-928q0 33 24 56t57 23 56.5-23.5 23.5-56.5q0-33-23.5-56.5t-56.5-23.5-57 23.5-24 56.5zM1496 899q0 14 9 23t23 9 23-9l120-120h155v153l-119 118q-10 9-10 23t10 23q9 10 23 10t23-9l120-120 120 120q10 9 23 9t23-9 9-23-9-23l-119-119v-152h152l120 121q10 9 23 9t23-9q20-22 8-39l-119-119h155v-128h-155l120-120q20-22 8-39-14-25-39-8l-120 120h-152v-155l118-119q10-9 10-23t-10-23q-10-10-23-10t-23 10l-120 120-120-120q-9-10-23-10t-23 10q-5 6-6.5 12.5t0 15 6.5 12.5l120 120v154h-151l-121-121q-9-10-23-10t-23 10q-9 9-9 23t9 23l120 120v129h-155q-13 0-23 10-8 10-8 22z")
            };
        }
    }
}

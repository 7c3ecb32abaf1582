// Stand-in for Telerik UI for WPF (Telerik.Windows.Media.Imaging), written from the project's
// callers (parts 002 and 022): writes an element, as it is laid out, into an image stream.
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Telerik.Windows.Media.Imaging
{
    public static class ExportExtensions
    {
        /// <summary>
        /// Renders the element at its laid-out size (measured and arranged here first if it has no
        /// size yet) at 96 dpi and encodes it with the given encoder.
        /// </summary>
        public static void ExportToImage(this FrameworkElement element, Stream stream, BitmapEncoder encoder)
        {
            if (element.ActualWidth <= 0 || element.ActualHeight <= 0)
            {
                element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                element.Arrange(new Rect(element.DesiredSize));
                element.UpdateLayout();
            }

            var width = Math.Max(1, (int)Math.Ceiling(element.ActualWidth));
            var height = Math.Max(1, (int)Math.Ceiling(element.ActualHeight));
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);

            // Drawn through a brush so the element's own offset within a parent does not move it.
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                var bounds = new Rect(0, 0, element.ActualWidth, element.ActualHeight);
                var brush = new VisualBrush(element) { Viewbox = bounds, ViewboxUnits = BrushMappingMode.Absolute };
                context.DrawRectangle(brush, null, bounds);
            }
            bitmap.Render(visual);

            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            encoder.Save(stream);
        }
    }
}

/*
 * Builds positioned elements for a canvas preview: a scaled text block laid over a container, and
 * a marker view placed in its grid cell. Both methods multiply model sizes and offsets by the
 * scale factor and set Canvas.Left and Canvas.Top on the element they return. Those positions take
 * effect only once the caller adds the element to a Canvas. For markers, the view is measured and
 * arranged at its item size, optionally rotated, then wrapped in a uniformly stretching Viewbox.
 */
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.ViewModels;
using Ralsalor.Core.MarkerComponents;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.Spooling.Factories;

public sealed class ContentFactory : IContentFactory
{
    public UIElement CreateTextFor(string content, IContainer container, double scale,
        VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment)
    {
        // A wider-than-tall container keeps the text horizontal; equal or taller turns it -90
        // degrees. For example, 100x40 gives 0, while 40x100 and 50x50 give -90.
        int rotateAngle = container.Width > container.Height ? 0 : -90;
        // The grid takes the scaled container size so the alignments place the text inside it.
        // LayoutTransform lets layout use the rotated text's bounds.
        Grid result = new Grid() {Width = container.Width * scale, Height = container.Height * scale};

        result.Children.Add(new TextBlock()
        {
            Text = content,
            FontFamily = new FontFamily("Arial"),
            FontSize = 32 * scale,
            VerticalAlignment = verticalAlignment,
            HorizontalAlignment = horizontalAlignment,
            LayoutTransform = new RotateTransform(rotateAngle)
        });

        // Canvas offsets are in scaled units: Left 10 at scale 2 becomes 20.
        Canvas.SetLeft(result, container.Left * scale);
        Canvas.SetTop(result, container.Top * scale);

        return result;
    }

    public UIElement CreateMarkerFor(IMarkerInGridPreviewViewModel item, Size itemSize,
        IGridDescription gridDescription, double scale,
        bool rotate, IMediaDimension mediaDimension)
    {
        MarkerOrientation orientation = item.ViewModel.MarkerOrientation;

        // A cell's origin is the padding plus the markers and gaps before it. With padding 5,
        // column 2, marker width 100 and gap 10: 5 + 200 + 20 = 225, and at scale 0.5 that is
        // 112.5.
        double left = (gridDescription.Padding.Left + (item.Column * gridDescription.MarkerSize.Width) +
                       (item.Column * gridDescription.MarginSize.Width)) * scale;
        double top = (gridDescription.Padding.Top + (item.Row * gridDescription.MarkerSize.Height) +
                      (item.Row * gridDescription.MarginSize.Height)) * scale;

        // Landscape markers swap the item's width and height before layout.
        Size size = orientation == MarkerOrientation.Portrait
            ? itemSize
            : new Size(itemSize.Height, itemSize.Width);

        UIElement markerView = (UIElement)item.View;

        // Measuring and arranging at the chosen size gives the view its layout size before it is
        // wrapped in the Viewbox.
        markerView.Measure(size);
        markerView.Arrange(new Rect(new Point(0, 0), size));

        if (rotate)
        {
            int rotateAngle = item.ViewModel.PreviewRotateAngle;
            // RenderTransform rotates around the element's top-left corner by default, which
            // swings the content out of its cell. CalculateNewPositionFor moves the origin back to
            // compensate.
            markerView.RenderTransform = new RotateTransform(rotateAngle);

            CalculateNewPositionFor(rotateAngle, gridDescription, scale, ref left, ref top);
        }

        markerView.UpdateLayout();

        // Uniform stretch scales the marker to fit the chosen size without distorting it.
        Viewbox contentViewBox = new Viewbox()
        {
            Child = markerView,
            VerticalAlignment = VerticalAlignment.Top,
            Stretch = Stretch.Uniform,
            Width = size.Width,
            Height = size.Height
        };

        Canvas.SetLeft(contentViewBox, left);
        Canvas.SetTop(contentViewBox, top);

        return contentViewBox;
    }

    /// <summary>
    /// After a rotation about the top-left corner, 90 degrees needs a shift right by one marker
    /// width, 270 a shift down by one marker height, and 180 both. Any other angle, 0 included,
    /// leaves the position unchanged. The shifts use the grid's MarkerSize, not the item size.
    /// </summary>
    private void CalculateNewPositionFor(int rotateAngle, IGridDescription gridDescription, double scale, ref double x,
        ref double y)
    {
        switch (rotateAngle)
        {
            case 90:
                x += (gridDescription.MarkerSize.Width * scale);
                break;
            case 270:
                y += (gridDescription.MarkerSize.Height * scale);
                break;
            case 180:
                x += (gridDescription.MarkerSize.Width * scale);
                y += (gridDescription.MarkerSize.Height * scale);
                break;
        }
    }
}

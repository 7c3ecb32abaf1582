/*
 * Builds the interactive content of a WPF Grid for a layout editor. It sizes row and column
 * definitions, adds grid splitters along cell edges, and fills cells with toggle buttons that show
 * an image, a barcode or a vector icon, depending on each component's settings. The Row and Column
 * values set on the added elements refer to the definitions made by CreateGridDefinitions. User
 * interaction is not applied here: checked changes, mouse hover and splitter drags are forwarded
 * to the public Action properties that the owner assigns. The image converter and barcode
 * renderers are resolved from the service locator on first use and then cached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.ServiceLocation;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Barcode;
using Size = System.Windows.Size;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Drawing.Color;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class DynamicGridLayoutManager : IDynamicGridLayoutManager, IDisposable
    {
        /// <summary>
        /// The grid this manager fills. Every created element goes into its Children, and every
        /// definition or size change applies to it.
        /// </summary>
        private readonly Grid _grid;

        private IImageConverter _imageConverter;
        /// <summary>
        /// Resolved from the service locator on first access and cached, so nothing is resolved
        /// until a cell with image or barcode settings is built.
        /// </summary>
        private IImageConverter ImageConverter => _imageConverter ?? (_imageConverter = ServiceLocator.Current.GetInstance<IImageConverter>());

        private IBarcodeRenderer[] _barcodeRenderers;
        /// <summary>
        /// Resolves all registered renderers as one array, once. CreateButton picks from it the
        /// single renderer that reports support for the given barcode settings.
        /// </summary>
        private IBarcodeRenderer[] BarcodeRenderers => _barcodeRenderers ?? (_barcodeRenderers = ServiceLocator.Current.GetInstance<IBarcodeRenderer[]>());

        public DynamicGridLayoutManager(Grid grid)
        {
            _grid = grid;
        }

        /// <summary>
        /// Adds a 4-pixel splitter along the bottom edge of the cell area given by the settings.
        /// The -2 bottom margin makes it straddle the boundary with the next row, half on each
        /// side.
        /// </summary>
        public void CreateHorizontalSplitter(IGridComponentSettings gridComponentSettings)
        {
            var gridSplitter = new GridSplitter
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Bottom,
                Height = 4,
                Margin = new Thickness(0,0,0,-2)
            };
            // The drag is not applied to the grid here. The handler turns it into a row index and
            // a pixel delta for HorizontalSplitterOnDragDeltaAction.
            gridSplitter.DragDelta += HorizontaSplitterOnDragDelta;
            
            Grid.SetColumn(gridSplitter, gridComponentSettings.Col);
            Grid.SetColumnSpan(gridSplitter, gridComponentSettings.ColSpan);
            Grid.SetRow(gridSplitter, gridComponentSettings.Row);
            Grid.SetRowSpan(gridSplitter, gridComponentSettings.RowSpan);
            
            _grid.Children.Add(gridSplitter);
        }

        /// <summary>
        /// Mirror of CreateHorizontalSplitter for columns: a 4-pixel splitter on the right edge,
        /// with a -2 right margin so it straddles the boundary with the next column.
        /// </summary>
        public void CreateVerticalSplitter(IGridComponentSettings gridComponentSettings)
        {
            var gridSplitter = new GridSplitter
            {
                HorizontalAlignment = HorizontalAlignment.Right,
                VerticalAlignment = VerticalAlignment.Stretch,
                Width = 4,
                Margin = new Thickness(0,0,-2,0),
            };
            gridSplitter.DragDelta += VerticalSplitterOnDragDelta;
            
            Grid.SetColumn(gridSplitter, gridComponentSettings.Col);
            Grid.SetColumnSpan(gridSplitter, gridComponentSettings.ColSpan);
            Grid.SetRow(gridSplitter, gridComponentSettings.Row);
            Grid.SetRowSpan(gridSplitter, gridComponentSettings.RowSpan);
            
            _grid.Children.Add(gridSplitter);
        }

        /// <summary>
        /// Adds one toggle button for a cell, with content chosen by which settings interface
        /// GridComponentSettings implements. The three checks are independent, so if the settings
        /// implement more than one interface, the last matching branch sets the content.
        /// </summary>
        public void CreateButton(ILayoutGridCellViewModel layoutGridCellViewModel)
        {
            // IsChecked on a toggle button binds two-way by default, so clicking the button writes
            // the new state back to the view model's IsSelected.
            var stateBinding = new Binding("IsSelected")
            {
                Source = layoutGridCellViewModel
            };
            var button = new RadToggleButton
            {
                DataContext = layoutGridCellViewModel,
                Padding = new Thickness(0),
                IsThreeState = false
            };
            if (layoutGridCellViewModel.GridComponentSettings is IImageSettings imageSettings)
            {
                var image = new Image();
                image.Width = imageSettings.ImageWidth;
                image.Height = imageSettings.ImageHeight;
                image.Stretch = Stretch.Fill;
                // Builds the bitmap from the stored color bits at the stored width and height.
                // Stretch.Fill makes it fill exactly that size.
                image.Source = ImageConverter.ColorsBitsToBitmapImage(
                    imageSettings.ImageData,
                    imageSettings.ImageWidth,
                    imageSettings.ImageHeight,
                    Color.Black);
                image.RenderTransformOrigin = new Point(.5, .5);
                // A LayoutTransform makes the button measure the rotated bounds. If the
                // orientation maps to 90 degrees, the width and height the image occupies are
                // swapped.
                image.LayoutTransform = new RotateTransform(imageSettings.Orientation.OrientationToRotateAngle());
                button.Content = image;
            }
            if (layoutGridCellViewModel.GridComponentSettings is IBarcodeSettings barcodeSettings)
            {
                // A template-based barcode control is tried first. It is null for settings that
                // are not 1D, or when the template content is not a barcode control.
                var barcodeControl = CreateBarcodeControl(layoutGridCellViewModel, barcodeSettings);
                button.Content = barcodeControl;
                // SingleOrDefault returns null when no renderer supports the settings and throws
                // when more than one does. This lookup runs even when a control was already built.
                var renderer = BarcodeRenderers.SingleOrDefault(z => z.IsSupported(barcodeSettings));
                // If both the control and the renderer are null, the button keeps no content.
                if (barcodeControl == null && renderer != null)
                {
                    // Fallback path, where each step feeds the next: render with the fixed text
                    // "0000", resize and standardize to 300 DPI 24 bpp at the barcode size, reduce
                    // to black and white, convert to color bits, then rebuild a bitmap image the
                    // same way the image branch does.
                    var barcodeBitmap = renderer.Render(barcodeSettings, "0000", returnBitmapSource: false);
                    var standarizedTo300Dpi24BppBitmap = ImageConverter.ResizeAndStandarizeBitmapTo300Dpi24Bpp(barcodeBitmap, barcodeSettings.BarcodeWidth, barcodeSettings.BarcodeHeight);
                    var bwBitmap = ImageConverter.ConvertStandarizedBitmapToBlackAndWhite(standarizedTo300Dpi24BppBitmap, Color.Transparent);
                    var colorsBits = ImageConverter.BitmapToColorBits(bwBitmap);
                    var bitmapImage = ImageConverter.ColorsBitsToBitmapImage(colorsBits, barcodeSettings.BarcodeWidth, barcodeSettings.BarcodeHeight, Color.Black);
                    var image = new Image
                    {
                        Source = bitmapImage,
                        Width = barcodeSettings.BarcodeWidth,
                        Height = barcodeSettings.BarcodeHeight,
                        RenderTransformOrigin = new Point(.5, .5),
                        LayoutTransform = new RotateTransform(barcodeSettings.Orientation.OrientationToRotateAngle())
                    };
                    button.Content = image;
                }
            }
            if (layoutGridCellViewModel.GridComponentSettings is IVariableSequenceSettings)
            {
                // Variable sequence cells show a fixed vector icon instead of their content.
                // Uniform stretch keeps the icon's aspect ratio, and MaxHeight caps it at 32.
                button.Content = new System.Windows.Shapes.Path()
                {
                    Stretch = Stretch.Uniform,
                    MaxHeight = 32,
                    Fill = Brushes.Black,
                    Data = Geometry.Parse("m 2132.5665,210.14611 q 0,10.39649 -0.5776,17.0387 -0.5776,6.6422 -1.7327,10.39649 -1.1552,3.75429 -3.1767,5.19825 -1.7328,1.44396 -4.6207,1.44396 -2.3103,0 -5.1983,-0.86638 -2.8879,-1.15516 -6.6422,-2.31033 -3.4655,-1.15516 -7.7973,-2.02154 -4.3319,-1.15517 -9.5301,-1.15517 -6.0647,0 -12.1293,2.59913 -6.0646,2.31033 -12.7068,7.50858 -6.3534,5.19824 -13.5732,13.86199 -6.931,8.66375 -15.0172,21.37057 v 160.56808 q 0,2.88791 -1.7327,5.19825 -1.7328,2.02154 -6.0646,3.4655 -4.0431,1.44395 -10.9741,2.02154 -6.931,0.86637 -17.6163,0.86637 -10.6853,0 -17.6163,-0.86637 -6.931,-0.57759 -11.2629,-2.02154 -4.043,-1.44396 -5.7758,-3.4655 -1.7327,-2.31034 -1.7327,-5.19825 V 186.17642 q 0,-2.88792 1.4439,-4.90946 1.444,-2.31033 5.1983,-3.75429 3.7543,-1.44396 9.5301,-2.02154 6.0646,-0.86638 15.0171,-0.86638 9.2414,0 15.306,0.86638 6.0646,0.57758 9.2413,2.02154 3.4655,1.44396 4.9095,3.75429 1.4439,2.02154 1.4439,4.90946 v 32.05585 q 10.1077,-14.43957 19.0603,-23.6809 8.9525,-9.53012 17.0387,-15.01716 8.0861,-5.48704 16.1723,-7.50858 8.0862,-2.31033 16.1723,-2.31033 3.7543,0 8.0862,0.57758 4.3319,0.28879 8.9525,1.44396 4.6207,0.86637 8.0862,2.31033 3.4655,1.15517 4.9094,2.59913 1.7328,1.44395 2.3104,3.1767 0.8663,1.73275 1.4439,4.90946 0.5776,2.88791 0.8664,8.95253 0.2888,6.06463 0.2888,16.46112 z m -238.253,234.4987 q 0,4.04309 -2.8879,6.35342 -2.8879,2.31033 -9.2414,3.1767 -6.0646,1.15517 -18.1938,1.15517 -12.9956,0 -19.0603,-1.15517 -5.7758,-0.86637 -8.3749,-3.1767 -2.3103,-2.31033 -2.3103,-6.35342 v -20.50419 q -15.8836,17.0387 -36.3878,26.56882 -20.2154,9.53012 -45.0514,9.53012 -20.5042,0 -37.8317,-5.48704 -17.0387,-5.19825 -29.7456,-15.59474 -12.418,-10.68529 -19.349,-26.28003 -6.931,-15.59474 -6.931,-36.38773 0,-22.52574 8.6638,-38.98685 8.9525,-16.74991 26.28,-27.4352 17.6163,-10.97408 43.6075,-16.17232 25.9912,-5.19825 60.3574,-5.19825 h 25.1249 v -15.59474 q 0,-12.12924 -2.5991,-21.08178 -2.3104,-9.24133 -8.0862,-15.30595 -5.487,-6.06462 -15.0172,-8.95254 -9.2413,-2.88791 -23.1033,-2.88791 -18.1938,0 -32.6334,4.04308 -14.1508,4.04308 -25.1249,8.95253 -10.9741,4.90946 -18.4826,8.95254 -7.2198,4.04308 -11.8405,4.04308 -3.1767,0 -5.7758,-2.02154 -2.3103,-2.02154 -4.0431,-5.77583 -1.444,-3.75429 -2.3103,-9.24133 -0.8664,-5.48703 -0.8664,-12.12924 0,-8.95254 1.444,-14.15078 1.4439,-5.19825 5.487,-9.24133 4.0431,-4.33187 14.1508,-9.24133 10.1077,-5.19825 23.6809,-9.53012 13.5732,-4.33187 29.4567,-6.931 16.1723,-2.88791 33.211,-2.88791 30.3231,0 51.6937,6.06462 21.6594,5.77583 35.5214,18.19387 13.862,12.12924 20.2154,31.47827 6.3534,19.34903 6.3534,45.91785 z M 1822.982,334.32646 h -27.724 q -17.6163,0 -30.0343,2.59912 -12.418,2.59913 -20.2154,7.79737 -7.7974,5.19825 -11.5517,12.70683 -3.4655,7.21979 -3.4655,16.74991 0,16.17232 10.1077,25.41365 10.3965,9.24133 28.5904,9.24133 15.3059,0 28.0128,-7.79737 12.9956,-7.79737 26.28,-22.81453 z m -275.5071,105.98648 q -1.444,4.90946 -3.7543,8.08616 -2.3103,2.88792 -7.5086,4.62067 -5.1982,1.44396 -14.1508,1.73275 -8.9525,0.57758 -23.3921,0.57758 -11.5516,0 -19.9266,-0.28879 -8.0861,0 -13.862,-0.57758 -5.7758,-0.57759 -9.5301,-1.73275 -3.4655,-1.15517 -6.0646,-2.88792 -2.3104,-1.73275 -3.7543,-4.04308 -1.1552,-2.59912 -2.3103,-6.35341 L 1332.0364,108.20271 q -3.4655,-10.396496 -4.3318,-16.461118 -0.5776,-6.064621 2.8879,-8.952537 3.7543,-3.176706 12.418,-3.754289 8.6638,-0.866375 24.2585,-0.866375 13.2844,0 20.793,0.577583 7.5086,0.577583 11.5516,2.021541 4.0431,1.443957 5.4871,4.331873 1.7327,2.887915 3.1767,7.219787 l 90.9693,288.213925 h 0.2888 l 89.2366,-286.769967 q 1.1551,-4.909456 2.8879,-7.797371 1.7327,-3.176707 5.7758,-4.909456 4.3319,-1.732749 12.1293,-2.310332 7.7973,-0.577583 21.3705,-0.577583 13.2844,0 20.5042,0.866375 7.5086,0.866374 10.1077,4.331872 2.888,3.176707 1.7328,9.241329 -0.8664,6.064621 -4.3319,16.172323 z")
                };
            }

            // Binding and handlers are attached after the content is set. Dispose later detaches
            // these same three handlers from every toggle button still in the grid.
            button.SetBinding(ToggleButton.IsCheckedProperty, stateBinding);
            button.MouseEnter += ButtonOnMouseEnter;
            button.Checked += ButtonSelectionChanged;
            button.Unchecked += ButtonSelectionChanged;
            
            // Placement comes from the view model, which copied Row, Col and spans from the
            // settings when it was constructed. These attached values are set once, not bound.
            Grid.SetColumn(button, layoutGridCellViewModel.Col);
            Grid.SetColumnSpan(button, layoutGridCellViewModel.ColSpan);
            Grid.SetRow(button, layoutGridCellViewModel.Row);
            Grid.SetRowSpan(button, layoutGridCellViewModel.RowSpan);
            
            _grid.Children.Add(button);
        }

        /// <summary>
        /// Returns a barcode control loaded from a DataTemplate resource keyed by the code type's
        /// name. It returns null when the settings are not 1D or the template content is not a
        /// BarcodeBase. FindResource throws when no resource has that key, and the lookup runs
        /// before the 1D check, so non-1D code types need such a resource too.
        /// </summary>
        private Control CreateBarcodeControl(ILayoutGridCellViewModel cellViewModel, IBarcodeSettings barcodeSettings)
        {
            Control control = null;
            var codeTypeTemplate = _grid.FindResource(barcodeSettings.CodeType.ToString()) as DataTemplate;
            if (cellViewModel.GridComponentSettings is IBarcode1DSettings barcode1DSettings)
            {
                // LoadContent creates a new control instance on each call, so each button gets its
                // own barcode control.
                control = codeTypeTemplate?.LoadContent() as Control;
                if (control is BarcodeBase barcode1DControl)
                {
                    barcode1DControl.ShowChecksum = barcode1DSettings.ShowChecksum;
                    barcode1DControl.ShowText = barcode1DSettings.ShowText;
                }
                else
                {
                    return null;
                }

                // Size and rotation follow the same rules as the image branch in CreateButton, so
                // both barcode display paths take the same cell space.
                control.Width = barcodeSettings.BarcodeWidth;
                control.Height = barcodeSettings.BarcodeHeight;
                control.RenderTransformOrigin = new Point(.5, .5);
                control.LayoutTransform = new RotateTransform(barcode1DSettings.Orientation.OrientationToRotateAngle());
            }
            return control;
        }

        /// <summary>
        /// Invoked with no arguments on both Checked and Unchecked, so the receiver has to read the
        /// selection state from the view models itself.
        /// </summary>
        public Action ButtonSelectionChangedAction { get; set; }

        private void ButtonSelectionChanged(object sender, RoutedEventArgs e)
        {
            ButtonSelectionChangedAction?.Invoke();
        }

        public Action<ILayoutGridCellViewModel> HoveredCellChangedAction { get; set; }

        private void ButtonOnMouseEnter(object sender, MouseEventArgs mouseEventArgs)
        {
            // The cell is taken from the button's DataContext, which CreateButton sets to the view
            // model. Senders without such a context are ignored.
            var cellViewModel = (sender as ToggleButton)?.DataContext as ILayoutGridCellViewModel;
            if (cellViewModel != null)
            {
                HoveredCellChangedAction?.Invoke(cellViewModel);
            }
        }

        /// <summary>
        /// Receives the index of the last row the splitter spans and the vertical drag change in
        /// pixels.
        /// </summary>
        public Action<int, double> HorizontalSplitterOnDragDeltaAction { get; set; }

        private void HorizontaSplitterOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            var gridSplitter = (GridSplitter)sender;
            var startingRow = Grid.GetRow(gridSplitter);
            var numberOfRows = Grid.GetRowSpan(gridSplitter);
            // The splitter sits at the bottom of its area, so the reported row is the last one
            // spanned. For example, Row 2 with RowSpan 3 reports row 4.
            HorizontalSplitterOnDragDeltaAction.Invoke(startingRow + numberOfRows - 1, e.VerticalChange);
        }

        public Action<int, double> VerticalSplitterOnDragDeltaAction { get; set; }

        private void VerticalSplitterOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            var gridSplitter = (GridSplitter)sender;
            var startingColumn = Grid.GetColumn(gridSplitter);
            var numberOfColumns = Grid.GetColumnSpan(gridSplitter);
            // Same rule for columns: Col 1 with ColSpan 2 reports column 2, the column whose right
            // edge carries the splitter.
            VerticalSplitterOnDragDeltaAction.Invoke(startingColumn + numberOfColumns - 1, e.HorizontalChange);
        }

        /// <summary>
        /// Fixes the grid's total size to the sum of the absolute row heights and column widths,
        /// then shares it out with star sizes taken from the percentages. For example, rows with
        /// percentages 25 and 75, whose heights sum to 400, get 100 and 300 pixels. Existing
        /// definitions are cleared first, so repeated calls replace them rather than append.
        /// </summary>
        public void CreateGridDefinitions(ICollection<IDynamicGridRow> gridRows, ICollection<IDynamicGridColumn> gridColumns)
        {
            _grid.Height = gridRows.Sum(z => z.Height);
            _grid.Width = gridColumns.Sum(z => z.Width);

            // Select is lazy, so the definitions are created only when ForEach enumerates them
            // after the Clear.
            var rowDefinitions = gridRows.Select(z => new RowDefinition
            {
                Height = new GridLength(z.PercentageHeight, GridUnitType.Star)
            });
            _grid.RowDefinitions.Clear();
            rowDefinitions.ForEach(z => _grid.RowDefinitions.Add(z));

            var columnDefinitions = gridColumns.Select(z => new ColumnDefinition
            {
                Width = new GridLength(z.PercentageWidth, GridUnitType.Star)
            });

            _grid.ColumnDefinitions.Clear();
            columnDefinitions.ForEach(z => _grid.ColumnDefinitions.Add(z));
        }

        public void CreateGridMargins(Thickness gridMargins)
        {
            // Applies only when the grid's direct parent is a Border named EditableArea; otherwise
            // nothing changes.
            if (_grid.Parent is Border border && border.Name == "EditableArea")
            {
                // Subtracting the border thickness puts the grid at the requested distance. A left
                // margin of 10 with a 1-pixel border gives a border margin of 9, plus the 1-pixel
                // border, so the grid starts 10 from the edge.
                border.Margin = new Thickness(
                    gridMargins.Left - border.BorderThickness.Left, 
                    gridMargins.Top - border.BorderThickness.Top, 
                    gridMargins.Right - border.BorderThickness.Right, 
                    gridMargins.Bottom - border.BorderThickness.Bottom);
            }
        }

        /// <summary>
        /// Removes every splitter and button at once. Row and column definitions are left as they
        /// are.
        /// </summary>
        public void ClearGridContent()
        {
            _grid.Children.Clear();
        }

        /// <summary>
        /// With disposing false, as when called from the finalizer, nothing is done and the grid's
        /// children are not touched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Visits the toggle buttons currently in the grid and detaches the handlers that
                // CreateButton attached.
                _grid.Children.OfType<ToggleButton>().ForEach(z =>
                {
                    z.MouseEnter -= ButtonOnMouseEnter;
                    z.Checked -= ButtonSelectionChanged;
                    z.Unchecked -= ButtonSelectionChanged;
                });
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        ~DynamicGridLayoutManager()
        {
            Dispose(false);
        }
    }
}

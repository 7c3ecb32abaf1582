/*
 * Popup that shows two marker numbering orders side by side. On first load it fills two items
 * controls with twelve numbered yellow tiles each, one numbered along rows and one down column
 * blocks. While the popup is open, a loop reveals the tile numbers one at a time in both grids
 * together, then hides them and starts over until the popup closes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Printing.EpsonDevices.View
{
    public partial class MatrixLayoutTooltipView : Popup
    {
        /// <summary>
        /// Replaced on every open; cancelling it stops the animation loop started for that opening.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Tiles are kept in creation order, so index i holds the tile numbered i + 1 in each list.
        /// </summary>
        private readonly IList<Border> _rowsControls;
        private readonly IList<Border> _columnsControls;

        public MatrixLayoutTooltipView()
        {
            _rowsControls = new List<Border>();
            _columnsControls = new List<Border>();
            _cancellationTokenSource = new CancellationTokenSource();
            InitializeComponent();
        }

        private void MatrixLayoutTooltipView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Generates the tiles only once, so a second Loaded does not add a duplicate set.
            if (ItemsControlRow.Items.IsEmpty && ItemsControlColumn.Items.IsEmpty)
            {
                GenerateMarkers();
                GenerateColumns();
            }
        }

        private void GenerateMarkers()
        {
            // Rows run from 2 down to 0 and column 2 is skipped, giving four tiles per row and
            // twelve in all: row 2 gets 1 to 4 left to right, and row 0 gets 9 to 12.
            var counter = 0;
            for (int i = 2; i >= 0; i--)
            {
                for (int j = 0; j < 5; j++)
                {
                    if (j != 2)
                    {
                        var border = CreateBorder(++counter, i, j);
                        _rowsControls.Add(border);
                        ItemsControlRow.Items.Add(border);
                    }
                }
            }
        }

        private void GenerateColumns()
        {
            // The left block comes first, columns 0 and 1 from the bottom row upwards, numbered 1
            // to 6 with row 2 holding 1 and 2; the second loop fills columns 3 and 4 the same way
            // with 7 to 12.
            var counter = 0;
            for (int i = 2; i >= 0; i--)
            {
                for (int j = 0; j < 2; j++)
                {
                    var border = CreateBorder(++counter, i, j);
                    _columnsControls.Add(border);
                    ItemsControlColumn.Items.Add(border);
                }
            }

            for (int i = 2; i >= 0; i--)
            {
                for (int j = 3; j < 5; j++)
                {
                    if (j != 2)
                    {
                        var border = CreateBorder(++counter, i, j);
                        _columnsControls.Add(border);
                        ItemsControlColumn.Items.Add(border);
                    }
                }
            }
        }

        private static Border CreateBorder(int counter, int row, int column)
        {
            var border = new Border
            {
                Child = new TextBlock
                {
                    Text = counter.ToString(),
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    FontSize = 32
                },
                CornerRadius = new CornerRadius(10),
                Height = 80,
                Width = 50,
                Background = new SolidColorBrush(Color.FromRgb(243, 218, 11)),
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(1)
            };

            // The attached Grid row and column place the tile when the items panel is a Grid.
            Grid.SetRow(border, row);
            Grid.SetColumn(border, column);

            return border;
        }

        private async void MatrixLayoutTooltipView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void OnOpened(object sender, EventArgs e)
        {
            // Stops any loop still running from a previous opening before a new one starts; the
            // task is not awaited.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            AnimateMarkers(_cancellationTokenSource.Token);
        }

        private void OnClosed(object sender, EventArgs e)
        {
            // The loop sees the cancellation at its next check, which can come after the pending
            // delay and one more reveal.
            _cancellationTokenSource.Cancel();
        }

        private async Task AnimateMarkers(CancellationToken token)
        {
            try
            {
                do
                {
                    DisableAllControls();
                    // Both lists hold twelve tiles, so one index reveals the same number in both
                    // grids; at 500 ms per step, a full pass takes about 6 s plus the 250 ms
                    // pause.
                    for (int i = 0; i < _columnsControls.Count; i++)
                    {
                        if (token.IsCancellationRequested) { return; }
                        await Task.Delay(500);
                        _rowsControls[i].Child.Opacity = 1;
                        _columnsControls[i].Child.Opacity = 1;
                    }

                    await Task.Delay(250);
                    DisableAllControls();
                }
                while (!token.IsCancellationRequested);
            }
            catch (Exception)
            {
            }
        }

        private void DisableAllControls()
        {
            _rowsControls.ForEach(c => c.Child.Opacity = 0);
            _columnsControls.ForEach(c => c.Child.Opacity = 0);
        }
    }
}

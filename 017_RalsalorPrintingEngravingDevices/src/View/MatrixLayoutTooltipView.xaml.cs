/*
 * Builds and animates a numbered tooltip made of two item controls, each holding twelve yellow
 * numbered tiles. The tiles sit on grid rows 0–2 and columns 0, 1, 3 and 4: one control is
 * numbered row by row, the other in two column blocks. Tiles are built once, when the popup loads.
 * Each time the popup opens, a loop hides every number, then reveals the pair of tiles with the
 * same number every half second, hides them all again and repeats. Opening and closing share one
 * cancellation source, which stops that loop.
 */
using Ralsalor.Core.Helpers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Ralsalor.Printing.EngravingDevices.View
{
    /// <summary>
    /// Interaction logic for MatrixLayoutTooltipView.xaml
    /// </summary>
    public partial class MatrixLayoutTooltipView : Popup
    {
        /// <summary>
        /// Tiles are kept in creation order, so index i holds the tile labelled i + 1. UpdateGrid
        /// indexes this list using the count of _columnBorders, so both lists must stay the same
        /// length (twelve).
        /// </summary>
        private readonly IList<Border> _rowBorders = new List<Border>();
        private readonly IList<Border> _columnBorders = new List<Border>();

        /// <summary>
        /// Replaced on every open; the constructor creates the first one so that the first open has
        /// something to cancel.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        public MatrixLayoutTooltipView()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            InitializeComponent();
        }

        private void LoadComponents(object sender, RoutedEventArgs e)
        {
            // Keeps a second Loaded event from adding the tiles again.
            if (ItemsControlRow.Items.IsEmpty && ItemsControlColumn.Items.IsEmpty)
            {
                // Row items.
                ConstructRowsShift();

                // Columns items.
                ConstructColumnsShift();
            }
        }

        private void ConstructRowsShift()
        {
            var counter = 0;
            // Starts at the bottom grid row (2) and goes left to right across columns 0, 1, 3 and
            // 4, skipping column 2: row 2 gets 1–4, row 1 gets 5–8 and row 0 gets 9–12.
            for (var i = 2; i >= 0; i--)
            {
                for (var j = 0; j < 5; j++)
                {
                    if (j == 2) continue;
                    var bp = Create(++counter, i, j);
                    _rowBorders.Add(bp);
                    ItemsControlRow.Items.Add(bp);
                }
            }
        }

        private void ConstructColumnsShift()
        {
            var counter = 0;
            // Numbers the left block first, columns 0 and 1 from the bottom row up (1–6), then the
            // right block, columns 3 and 4 (7–12).
            for (int j = 2; j >= 0; j--)
            {
                for (int i = 0; i < 2; i++)
                {
                    var bp = Create(++counter, j, i);
                    _columnBorders.Add(bp);
                    ItemsControlColumn.Items.Add(bp);
                }
            }

            for (int j = 2; j >= 0; j--)
            {
                for (int i = 3; i < 5; i++)
                {
                    if (i == 2) continue;
                    var bp = Create(++counter, j, i);
                    _columnBorders.Add(bp);
                    ItemsControlColumn.Items.Add(bp);
                }
            }
        }

        private static Border Create(int counter, int i, int j)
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
                Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(243, 218, 11)),
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(1)
            };
            // Places the tile through the Grid attached properties, with i as the row and j as the
            // column.
            Grid.SetRow(border, i);
            Grid.SetColumn(border, j);
            return border;
        }

        private async void UnloadComponents(object sender, RoutedEventArgs e)
        {
        }

        private void OnPopupOpen(object sender, System.EventArgs e)
        {
            // Stops any loop still running from an earlier open before starting a fresh one;
            // UpdateGrid is started without being awaited.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            UpdateGrid(_cancellationTokenSource.Token);
        }

        private void OnPopupClose(object sender, System.EventArgs e)
        {
            // Only signals the token; the loop sees it at its next check, which can be up to half
            // a second later because the delays ignore cancellation.
            _cancellationTokenSource.Cancel();
        }

        private async Task UpdateGrid(CancellationToken token)
        {
            try
            {
                HideNumbers();
                while (!token.IsCancellationRequested)
                {
                    // Reveals the tiles labelled i + 1 in both controls together, one pair every
                    // 500 ms; after all twelve it waits 250 ms, hides them and starts over.
                    for (var i = 0; i < _columnBorders.Count; i++)
                    {
                        if (token.IsCancellationRequested) return;
                        await Task.Delay(500, CancellationToken.None);
                        _rowBorders[i].Child.Opacity = 1.0;
                        _columnBorders[i].Child.Opacity = 1.0;
                    }

                    await Task.Delay(250, CancellationToken.None);
                    HideNumbers();
                }
            }
            catch
            {
            }
        }

        private void HideNumbers()
        {
            _rowBorders.ForEach(b => b.Child.Opacity = 0.0);
            _columnBorders.ForEach(b => b.Child.Opacity = 0.0);
        }
    }
}

/*
 * Attached properties that lay out a Grid as a marker sheet. Setting Columns or Rows to an
 * IGridDescription rebuilds the grid's column or row definitions as marker-sized tracks separated
 * by margin-sized gap tracks. The two properties are independent, so both must be set for a full
 * two-dimensional layout. Each callback acts only when the target is a Grid and the new value is a
 * non-null IGridDescription. Otherwise the existing definitions stay as they are.
 */
using System.Windows.Controls;
using System.Windows;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.Spooling.Helpers;

public static class GridPreviewPanelHelper
{
    /// <summary>
    /// The default is null. The callback runs only when the value changes, so setting the same
    /// description again does not rebuild the columns.
    /// </summary>
    public static readonly DependencyProperty ColumnsProperty = DependencyProperty.RegisterAttached("Columns",
        typeof(IGridDescription), typeof(GridPreviewPanelHelper), new PropertyMetadata(null, OnColumnsChanged));

    public static readonly DependencyProperty RowsProperty = DependencyProperty.RegisterAttached("Rows",
        typeof(IGridDescription), typeof(GridPreviewPanelHelper), new PropertyMetadata(null, OnRowsChanged));

    private static void OnColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not Grid markerPreview) return;
        // Clearing the property to null leaves the previous columns in place.
        if (e.NewValue == null || e.NewValue is not IGridDescription gridDescription) return;

        markerPreview.ColumnDefinitions.Clear();
        // The loop gives 2n-1 tracks; for 3 columns: marker, gap, marker, gap, marker. Markers sit
        // at even track indices. Zero or negative Columns leaves no definitions, and WPF then uses
        // a single column that fills the grid.
        for (int i = 0; i < gridDescription.Columns; i++)
        {
            markerPreview.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(gridDescription.MarkerSize.Width, GridUnitType.Pixel)
            });

            // No gap follows the last marker column.
            if (i >= gridDescription.Columns - 1) continue;

            // Pixel widths are fixed, so the grid does not stretch with its parent.
            markerPreview.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(gridDescription.MarginSize.Width, GridUnitType.Pixel),
            });
        }
    }

    public static void SetColumns(DependencyObject element, IGridDescription value)
    {
        element.SetValue(ColumnsProperty, value);
    }

    public static IGridDescription GetColumns(DependencyObject element)
    {
        return (IGridDescription)element.GetValue(ColumnsProperty);
    }

    private static void OnRowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not Grid markerPreview) return;
        if (e.NewValue == null || e.NewValue is not IGridDescription gridDescription) return;

        markerPreview.RowDefinitions.Clear();
        // Same pattern for rows: marker height tracks with margin-height gaps between them, 2n-1
        // tracks in all.
        for (int i = 0; i < gridDescription.Rows; i++)
        {
            markerPreview.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(gridDescription.MarkerSize.Height, GridUnitType.Pixel)
            });

            if (i >= gridDescription.Rows - 1) continue;

            markerPreview.RowDefinitions.Add(new RowDefinition
            {
                Height = new GridLength(gridDescription.MarginSize.Height, GridUnitType.Pixel)
            });
        }
    }

    public static void SetRows(DependencyObject element, IGridDescription value)
    {
        element.SetValue(RowsProperty, value);
    }

    public static IGridDescription GetRows(DependencyObject element)
    {
        return (IGridDescription)element.GetValue(RowsProperty);
    }
}

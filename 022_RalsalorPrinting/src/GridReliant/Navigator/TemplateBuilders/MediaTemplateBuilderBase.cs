/*
 * Helpers for media template builders that switch a printer code for single-sided use, split the
 * highest-locus block of a frame grid into even rows and columns, clone grid components to fill an
 * enlarged block, and clear text box font sizes. RecalculateGrid drives RecalculateFrame for the
 * front and, when present, the back, editing the frame's size lists in place.
 * GenerateMissingSettings also shifts the passed components in place and then returns only new
 * clones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders
{
    public abstract class MediaTemplateBuilderBase
    {
        protected internal int MaskPrinterId( int printerId, bool isDoubleSide )
        {
            // Only the Mk10Dh code with a single-sided job becomes Mk10; every other combination
            // is returned unchanged.
            if( printerId == PrintersCodes.Mk10Dh )
            {
                if( !isDoubleSide )
                {
                    printerId = PrintersCodes.Mk10;
                }
            }

            return printerId;
        }

        protected internal static void RecalculateGrid( IList<IComponentSettings> settings, int rows, int cols, int backRows, int backColumns )
        {
            // Single throws unless exactly one frame setting is in the list.
            var fs = settings.OfType<IFrameSettings>().Single();

            RecalculateFrame( settings.Front().ToList(), fs.Rows, fs.Columns, rows, cols );

            if( fs is IDoubleSideFrameSettings ds )
            {
                RecalculateFrame( settings.Back().ToList(), ds.BackRows, ds.BackColumns, backRows, backColumns );
            }

            // The counts come from the front lists only, after they have been rebuilt.
            fs.RowsNumber = fs.Rows.Count;
            fs.ColumnsNumber = fs.Columns.Count;
        }

        private static void RecalculateFrame( IList<IGridComponentSettings> settings, IList<decimal> rows, IList<decimal> columns, int setRows, int setColumns )
        {
            // Only components at the highest locus define the block that gets resized.
            var loc = settings.Max( e => e.Locus );

            var frameSettings = settings.Where( e => e.Locus == loc ).ToList();

            var dlFrameRows = frameSettings.Rows();

            var dlFrameColumns = frameSettings.Columns();

            // The entries of Rows() and Columns() are used as indices into the size lists, so each
            // must be in range.
            var currentLength = dlFrameRows.Sum( e => rows[ e ] );
            var currentHeight = dlFrameColumns.Sum( e => columns[ e ] );

            // setRows and setColumns must be at least 1, or the last-element adjustment indexes -1
            // and throws.
            var headerRows = Enumerable.Range( 0, setRows ).Select( i => currentLength / setRows ).ToList();
            var headerColumns = Enumerable.Range( 0, setColumns ).Select( i => currentHeight / setColumns ).ToList();

            // The last part absorbs whatever decimal rounding the division left, so the block
            // keeps its total size.
            headerRows[ headerRows.Count - 1 ] += currentLength - headerRows.Sum();
            headerColumns[ headerColumns.Count - 1 ] += currentHeight - headerColumns.Sum();

            // Reversing moves the adjusted part to the front of the list, and repeated inserts at
            // one index then leave it last in the grid.
            headerRows.Reverse();
            headerColumns.Reverse();

            var index = dlFrameRows[ 0 ];
            var indexColumn = dlFrameColumns[ 0 ];

            // This removes as many entries as the block has, all at its first index, so the block
            // is taken to be contiguous from there.
            dlFrameRows.ForEach( e => rows.RemoveAt( index ) );
            dlFrameColumns.ForEach( e => columns.RemoveAt( indexColumn ) );

            headerRows.ForEach( e => rows.Insert( index, e ) );
            headerColumns.ForEach( e => columns.Insert( indexColumn, e ) );
        }

        protected virtual List<IGridComponentSettings> GenerateMissingSettings( IList<IGridComponentSettings> components, int rows, int columns )
        {
            var firstLocus = components.Max(e => e.Locus);
            var maxRow = components.Where(e => e.Locus == firstLocus).Max(e => e.Row);
            var maxCol = components.Where(e => e.Locus == firstLocus).Max(e => e.Col);
            // The shift mutates the caller's objects. With maxRow 4 and rows 3, a component on row
            // 5 moves to row 7, which frees rows 5 and 6 for the clones.
            foreach( var item in components.Where( e => e.Row > maxRow ) )
            {
                item.Row += rows - 1;
            }

            var result = new List<IGridComponentSettings>( components );
            var widenedComponents = new List<IGridComponentSettings>( components );
            var localComponents = result.Where( e => e.Col == maxCol ).ToList();
            for( var col = 1; col < columns; col++ )
            {
                foreach( var item in localComponents )
                {
                    var newItem = ( IGridComponentSettings )item.Clone();

                    newItem.Col = maxCol + col;
                    newItem.Id = Guid.NewGuid();
                    widenedComponents.Add( newItem );
                }
            }

            result.AddRange(widenedComponents);

            // Row copies come from widenedComponents, so they include the newly added columns. For
            // example, one cell with rows 2 and columns 3 yields 2 column clones plus 3 row clones.
            var lastRowComponents = widenedComponents.Where( e => e.Row == maxRow ).ToList();
            for( var row = 1; row < rows; row++ )
            {
                foreach( var item in lastRowComponents )
                {
                    var newItem = ( IGridComponentSettings )item.Clone();

                    newItem.Row = maxRow + row;
                    newItem.Id = Guid.NewGuid();
                    result.Add( newItem );
                }
            }

            // Both copies of every original component are removed, so only the clones are
            // returned.
            result.RemoveAll(components.Contains);

            return result;
        }

        protected void UpdateAutoSizeFont( bool autoSizeFont, IList<IComponentSettings> defaultComponents )
        {
            if( !autoSizeFont )
            {
                return;
            }

            // Every text box gets a font size of 0; when autoSizeFont is false, nothing is
            // changed.
            defaultComponents.OfType<ITextBoxSettings>().ForEach( e => e.FontSize = 0 );
        }
    }
}

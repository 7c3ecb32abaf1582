/*
 * Turns a double-sided settings grid into frame settings. IsSupported tells callers whether a grid
 * carries back-side data. Build copies the width, margins, front counts and front sizes into a
 * DoubleSideFrameSettings, whose back sizes come in through its constructor.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using Ralsalor.Markers.MarkerComponents;

namespace Ralsalor.Markers.Double.MarkerComponents
{
    public class DoubleSidedMarkerFrameSettingsFactory : IMarkerFrameSettingsFactory
    {
        public bool IsSupported(IComponentSettingsGrid settingsGrid)
        {
            return settingsGrid is IDoubleSidedComponentSettingsGrid;
        }

        public IFrameSettings Build(decimal width, decimal marginTop, decimal marginLeft, IComponentSettingsGrid settingsGrid)
        {
            // Direct cast, so a grid that fails IsSupported throws InvalidCastException here;
            // callers need to check support before calling Build.
            var doubleSidedSettingsGrid = (IDoubleSidedComponentSettingsGrid)settingsGrid;

            var doubleSideFrameSettings = new DoubleSideFrameSettings(
                doubleSidedSettingsGrid.BackColumnsArray, doubleSidedSettingsGrid.BackRowsArray)
            {
                Width = width,
                MarginTopInMm = marginTop,
                MarginLeftInMm = marginLeft,
                ColumnsNumber = doubleSidedSettingsGrid.Columns,
                RowsNumber = doubleSidedSettingsGrid.Rows
            };

            // Front column widths and row heights are appended in the grid's order onto the
            // Columns and Rows collections after the object is created.
            foreach (decimal columnWidth in doubleSidedSettingsGrid.ColumnsArray)
            {
                doubleSideFrameSettings.Columns.Add(columnWidth);
            }

            foreach (decimal rowHeight in doubleSidedSettingsGrid.RowsArray)
            {
                doubleSideFrameSettings.Rows.Add(rowHeight);
            }

            return doubleSideFrameSettings;
        }
    }
}

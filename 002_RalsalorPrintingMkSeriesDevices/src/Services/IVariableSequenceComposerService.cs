/*
 * Applies a variable sequence to a selected layout cell, given the marker list with settings, the
 * component settings, media height, area and sequence settings; it returns nothing.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.MkSeriesDevices.Navigator;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IVariableSequenceComposerService
    {
        void SetSequence(
            IMarkerListWithSettings markerListWithSettings,
            IList<IComponentSettings> components,
            ILayoutGridButtonViewModel selectedCell,
            decimal mediaHeight,
            int area,
            IVariableSequenceSettings settings);
    }
}

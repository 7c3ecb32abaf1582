/*
 * Declares the call that opens the sequence editor for a selected grid cell, given the marker
 * list, components, media height, area and current settings.
 */
using System.Collections.Generic;
using Ralsalor.Core.Views;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface IVariableSequenceComposerService
    {
        void SetSequence(IMarkerListWithSettings markerListWithSettings, IList<IComponentSettings> components, ILayoutGridButtonViewModel selectedCell,
            decimal mediaHeight, int area, IVariableSequenceSettings settings);
    }
}

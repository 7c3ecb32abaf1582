/*
 * Extends the marker settings contract with commands for length and margins. They cover length and
 * margin modes, marker length, top/bottom and left/right margins for one marker or for all
 * markers, and a left margin passed as a plain int. The alias makes MarginMode mean the Norbeza
 * enum here, whatever other imported namespaces contain.
 */
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Prism.Commands;
using Norbeza.Core.Components.Enums;
using MarginMode = Norbeza.Core.Components.Enums.MarginMode;

namespace Ralsalor.Business.Service
{
    public interface IMarkerLengthAndMarginGroupService : IMarkerSettingsService
    {
        StructDelegateCommand<LengthMode> ChangeLengthMode { get; }
        StructDelegateCommand<MarginMode> ChangeMarginMode { get; }
        DelegateCommand<MarkerLength> ChangeMarkerLength { get; }
        DelegateCommand<TopMargin> ChangeTopBottomMargin { get; }
        DelegateCommand<LeftMargin> ChangeLeftRightMargin { get; }
        StructDelegateCommand<int> ChangeLeftMargin { get; }
        DelegateCommand<TopMargin> ChangeTopBottomMarginForAllMarkers { get; }
        DelegateCommand<LeftMargin> ChangeLeftRightMarginForAllMarkers { get; }
    }
}

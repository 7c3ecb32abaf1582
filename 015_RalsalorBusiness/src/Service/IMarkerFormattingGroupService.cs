/*
 * Extends the marker settings contract with value-typed commands for formatting. They cover frame
 * type, cut option for one marker or for all markers, orientation and horizontal alignment either
 * as a whole or line by line, vertical alignment line by line, and actions on lines of text.
 */
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core;
using Ralsalor.Core.Services;
using Norbeza.Core.Components.Enums;

namespace Ralsalor.Business.Service
{
    public interface IMarkerFormattingGroupService : IMarkerSettingsService
    {
        StructDelegateCommand<FrameType> ChangeFrameType { get; }
        StructDelegateCommand<CutOption> ChangeCutOption { get; }
        StructDelegateCommand<CutOption> ChangeCutForAllMarkersCommand { get; }
        StructDelegateCommand<Orientation> ChangeOrientation { get; }
        StructDelegateCommand<Orientation> ChangeOrientationLineByLine { get; }
        StructDelegateCommand<Alignment> ChangeAlignment { get; }
        StructDelegateCommand<Alignment> ChangeAlignmentLineByLine { get; }
        StructDelegateCommand<VAlignment> ChangeVAlignmentLineByLine { get; }
        StructDelegateCommand<LinesOfTextActions> ManipulateLines { get; }
    }
}

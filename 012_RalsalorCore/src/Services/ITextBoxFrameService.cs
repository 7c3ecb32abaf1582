/*
 * Marker settings service that exposes the commands for editing a text box frame. There is one
 * command to clear every side and one to set them all. Four struct-parameter commands, one per
 * side, take FrameLineEventArgs, and a further command takes a LineThickness.
 */
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Constants;
using Ralsalor.Core.Events.Args;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Views;
using Prism.Commands;
using Telerik.Windows.Controls;

namespace Ralsalor.Core.Services
{
    public interface ITextBoxFrameService : IMarkerSettingsService
    {
        DelegateCommand ChangeFrameNone { get; }

        DelegateCommand ChangeFrameAll { get; }

        StructDelegateCommand<FrameLineEventArgs> ChangeFrameTop { get; }

        StructDelegateCommand<FrameLineEventArgs> ChangeFrameLeft { get; }

        StructDelegateCommand<FrameLineEventArgs> ChangeFrameRight { get; }

        StructDelegateCommand<FrameLineEventArgs> ChangeFrameBottom { get; }

        DelegateCommand<LineThickness> ChangeFrameThicknessCommand { get; }
    }
}

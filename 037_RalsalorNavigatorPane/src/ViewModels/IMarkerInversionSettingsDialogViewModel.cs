/*
 * Contract for a modal dialog that collects an inversion indicator, occurrence, marker options and
 * indicator options, applied through ApplyCommand.
 */
using Prism.Commands;
using Ralsalor.Core.Interaction;
using Ralsalor.NavigatorPane.Command.Args;

namespace Ralsalor.NavigatorPane.ViewModels
{
    public interface IMarkerInversionSettingsDialogViewModel : IModalDialogViewModel
    {
        string Indicator { get; set; }

        int Occurrence { get; set; }

        InversionMarkerOptions MarkerOptions { get; set; }

        InversionIndicatorOptions IndicatorOptions { get; set; }

        DelegateCommand ApplyCommand { get; }
    }
}

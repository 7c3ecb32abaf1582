/*
 * Backs a modal dialog that collects marker inversion settings: an indicator text, an occurrence
 * count and two option choices. Every property change re-evaluates the Apply command, which stays
 * disabled until the indicator is non-empty and the occurrence is positive. Applying publishes the
 * settings as an InverseMarkerContentEventArgs event and then asks for this dialog, identified by
 * its Id, to be closed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Ralsalor.Core.Events;
using Ralsalor.Core.Interaction;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.NavigatorPane.Command.Args;
using Ralsalor.NavigatorPane.Events;

namespace Ralsalor.NavigatorPane.ViewModels
{
  public class MarkerInversionSettingsDialogViewModel : BindableBase, IMarkerInversionSettingsDialogViewModel, IModalDialogViewModel
  {
    private readonly IEventAggregator _eventAggregator;
    /// <summary>
    /// Each instance gets a new Guid, and the close request carries it so that request names this
    /// dialog.
    /// </summary>
    private readonly Guid _id = Guid.NewGuid();
    private string _indicator;
    private InversionMarkerOptions _markerOption;
    private InversionIndicatorOptions _indicatorOption;
    private int _occurrence;
    private readonly DelegateCommand _applyCommand;

    public MarkerInversionSettingsDialogViewModel(IEventAggregator eventAggregator)
    {
      _eventAggregator = eventAggregator;
      // The command must exist before the setters below run, because each setter's change callback
      // calls ApplyCommand.RaiseCanExecuteChanged and would otherwise dereference a null command.
      _applyCommand = new DelegateCommand(ExecuteApplycommand, CanExecuteApplycommand);
      // The defaults are occurrence 1, the change-current marker option, no indicator option and
      // an empty indicator, so Apply starts disabled.
      Occurrence = 1;
      MarkerOptions = InversionMarkerOptions.ChangeCurrent;
      IndicatorOptions = InversionIndicatorOptions.None;
      Indicator = string.Empty;
    }

    private bool CanExecuteApplycommand()
    {
      // For example, Indicator "x" with Occurrence 0 gives false, and Indicator "x" with
      // Occurrence 1 gives true.
      return !string.IsNullOrEmpty(Indicator) && Occurrence > 0;
    }

    private void ExecuteApplycommand()
    {
      var commandParameter = new InverseMarkerContentEventArgs
      {
        Occurrence = Occurrence,
        Indicator = Indicator,
        InversionIndicatorOption = IndicatorOptions,
        InversionMarkerOption = MarkerOptions
      };

      // The settings are published first, and then the close request is sent with this dialog's Id
      // and true.
      _eventAggregator.GetEvent<InverseMarkerContentSettingsChangedEvent>().Publish(commandParameter);
      _eventAggregator.GetEvent<CloseModalDialogEvent>().Publish(new ModalDialogInfo(Id, true));  
      RaisePropertiesCanExecuteChanged();
    }

    public Guid Id
    {
      get { return _id; }
    }

    public string Indicator
    {
      get { return _indicator; }
      set
      {
        // SetProperty runs the callback only when the value actually changes.
        SetProperty(ref _indicator, value, RaisePropertiesCanExecuteChanged);
      }
    }
    public int Occurrence
    {
      get { return _occurrence; }
      set
      {
        SetProperty(ref _occurrence, value, RaisePropertiesCanExecuteChanged);
      }
    }

    public InversionMarkerOptions MarkerOptions
    {
      get { return _markerOption; }
      set { SetProperty(ref _markerOption, value, RaisePropertiesCanExecuteChanged); }
    }

    public InversionIndicatorOptions IndicatorOptions
    {
      get { return _indicatorOption; }
      set { SetProperty(ref _indicatorOption, value, RaisePropertiesCanExecuteChanged); }
    }

    public DelegateCommand ApplyCommand
    {
      get { return _applyCommand; }
    }

    [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
    private void RaisePropertiesCanExecuteChanged()
    {
      ApplyCommand.RaiseCanExecuteChanged();
    }
  }
}

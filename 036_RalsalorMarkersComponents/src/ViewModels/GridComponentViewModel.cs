/*
 * Base class for components laid out in the marker grid, tracking their focus and edit state.
 * GotFocus and OnClick raise Depth to 10 and enter edit mode unless the marker is read-only.
 * LostFocus drops Depth back to 5, leaves edit mode and publishes a FocusChangedEvent with null.
 * IsFocused drives both EditVisible and ShowVisible, and gaining focus publishes
 * SelectedMarkerEvent with the marker. The marker add, remove and create commands come from the
 * injected service and are null when no service is given.
 */
namespace Ralsalor.Markers.Components.ViewModels
{
  using System.Linq;
  using System.Windows;
  using System.Windows.Input;
  using Business.Events;
  using Business.Service;
  using Core;
  using Core.Events;
  using Core.Services;
  using Core.ViewModels;
  using Core.ViewModels.MarkerComponents;
  using Norbeza.Core.Components.Enums;
  using Norbeza.Core.Components.Models.Ralsalor.Abstract;
  using Prism.Commands;
  using Prism.Events;

  public abstract class GridComponentViewModel : ComponentViewModel, IGridComponentViewModel
  {
    protected readonly INavigatorManagementService NavigatorManagementService;
    private readonly IAddRemoveMarkerService addRemoveMarkerService;
    private readonly DelegateCommand endEdit;
    private HorizontalAlignment isShowAligment;
    private bool isFocused;
    private bool isKeboardFocused;
    private int isRotateAngle;

    /// <summary>
    /// The null-conditional operator makes each marker command null when no add/remove service was
    /// supplied.
    /// </summary>
    public DelegateCommand RemoveMarkerCommand => addRemoveMarkerService?.RemoveMarkerCommand;
    
    public DelegateCommand CreateMarkerCommand => addRemoveMarkerService?.CreateMarkerCommand;
    
    public DelegateCommand CreateMarkerOrMoveFocusCommand => addRemoveMarkerService?.CreateMarkerOrMoveFocusCommand;

    protected GridComponentViewModel(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService, IAddRemoveMarkerService addRemoveMarkerService) : base(eventAggregator)
    {
      NavigatorManagementService = navigatorManagementService;
      this.addRemoveMarkerService = addRemoveMarkerService;
      // The command is built once and returned by EndEdit; running it only clears IsFocused.
      endEdit = new DelegateCommand(OnEndEdit);
      Depth = 5;
    }

    /// <summary>
    /// Method for handling end edit.
    /// </summary>
    private void OnEndEdit()
    {
      IsFocused = false;
    }

    public virtual void LostFocus(object sender, RoutedEventArgs e)
    {
      Depth = 5;
      IsFocused = false;

      // Null is published instead of this component, so subscribers receive no focused component.
      EventAggregator.GetEvent<FocusChangedEvent>().Publish(null);
    }

    public virtual void GotFocus(object sender, RoutedEventArgs e)
    {
      Depth = 10;
      ShowVisibleControl();
    }

    /// <summary>
    /// Method for handling show control for textbox, image or barcode.
    /// </summary>
    private void ShowVisibleControl()
    {
      // For a read-only marker this assignment is ignored by the IsFocused setter, and no focus
      // event is sent.
      IsFocused = !MarkerViewModel.IsReadOnly;
      if (!MarkerViewModel.IsReadOnly)
      {
        EventAggregator.GetEvent<FocusChangedEvent>().Publish(this);
      }
    }

    public virtual void OnClick(object sender, MouseButtonEventArgs e)
    {
      Depth = 10;
      ShowVisibleControl();
    }

    public DelegateCommand EndEdit => endEdit;

    public Visibility ShowVisible
    {
      get
      {
        // The hard cast throws if Settings is not IGridComponentSettings. While editing, the
        // display view collapses for every orientation except Center, which keeps it visible
        // beside the editor.
        if (IsFocused && ((IGridComponentSettings)Settings).Orientation != Orientation.Center)
          return Visibility.Collapsed;

        return Visibility.Visible;
      }
    }

    public Visibility EditVisible
    {
      get
      {
        if (!IsFocused)
          return Visibility.Collapsed;

        return Visibility.Visible;
      }
    }

    public HorizontalAlignment ShowAligment
    {
      get { return isShowAligment; }
      set
      {
        if (isShowAligment == value)
          return;
        isShowAligment = value;
        RaisePropertyChanged(nameof(ShowAligment));
      }
    }

    public bool IsFocused
    {
      get { return isFocused; }
      set
      {
        // The early exit covers an unchanged value and a read-only marker. Setting true on an
        // already focused component still sets IsKeyboardFocused, which restores it if it was
        // cleared elsewhere.
        if (isFocused == value ||  MarkerViewModel.IsReadOnly)
        {
          if(value) IsKeyboardFocused = true;

          return;
        }

        isFocused = value;

        IsKeyboardFocused = value;

        // SelectedMarkerEvent is published only on gaining focus, never on losing it.
        if(isFocused) EventAggregator.GetEvent<SelectedMarkerEvent>().Publish(MarkerViewModel);

        RaisePropertyChanged(nameof(IsFocused));
        // EditVisible and ShowVisible are derived from IsFocused, so they must be re-notified
        // here.
        RaisePropertyChanged(nameof(EditVisible));
        RaisePropertyChanged(nameof(ShowVisible));
      }
    }

    public bool IsKeyboardFocused
    {
      get { return isKeboardFocused; }
      set
      {
        // The read-only guard means keyboard focus never turns on for a read-only marker, even
        // when IsFocused requests it.
        if (isKeboardFocused == value || MarkerViewModel.IsReadOnly)
          return;
        isKeboardFocused = value;
        RaisePropertyChanged(nameof(IsKeyboardFocused));
      }
    }

    public int RotateAngle
    {
      get { return isRotateAngle; }
      set
      {
        if (value == isRotateAngle)
          return;
        isRotateAngle = value;
        RaisePropertyChanged(nameof(RotateAngle));
      }
    }

    public bool IsHidden
    {
      get
      {
        // Because the conversion uses "as", the service receives null when Settings is not grid
        // settings.
        return NavigatorManagementService.IsHidden(MarkerViewModel.PrinterId, Settings as IGridComponentSettings);
      }
    }

    /// <summary>
    /// Method for calculate frame width.
    /// </summary>
    protected decimal? CalculateFrameWidth()
    {
      // This returns the width of the first frame settings found, or null when the marker has no
      // frame settings.
      return MarkerViewModel.GetComponentsSettings().OfType<IFrameSettings>().FirstOrDefault()?.Width;
    }
  }
}

/*
 * Models a marker's frame component, which owns two geometry child view models, one for the front
 * and one for the back, built on the same event aggregator. Refresh runs the base refresh, hands
 * the component to the navigator service's PreRefresh for the marker's printer, then copies the
 * marker and this component's Left and Top onto both children. When the ribbon is to be updated,
 * it also publishes the marker length. The data template is chosen per printer by the service, and
 * setting a text model is rejected.
 */
namespace Ralsalor.Markers.Components.ViewModels
{
  using System;
  using Business.MarkerComponents;
  using Core;
  using Core.Events;
  using Core.MarkerComponents;
  using Core.Services;
  using Core.ViewModels.MarkerComponents;
  using Norbeza.Core.Components.Enums;
  using Prism.Events;
  using FrameType = Norbeza.Core.Components.Enums.FrameType;

  public class FrameComponentViewModel : ComponentViewModel, IFrameComponentViewModel
  {
    private readonly INavigatorManagementService NavigationManagementService;
    private FrameType frameType;
    private int isRightLeftBorderWidth;
    private int isTopBottomBorderHeight;
    private int isMinFontSpaceHeight;
    private int right;
    private IGeometryComponentViewModel isFrameGeometryFront;
    private IGeometryComponentViewModel isFrameGeometryBack;

    public FrameComponentViewModel(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService) : base(eventAggregator)
    {
      NavigationManagementService = navigatorManagementService;
      FrameGeometryFront = new GeometryComponentViewModel(eventAggregator);
      FrameGeometryBack = new GeometryComponentViewModel(eventAggregator);
      // Depth 99 matches the geometry children; grid components use 5 or 10.
      Depth = 99;
    }

    public override string DataTemplateName
    {
      get
      {
        // MarkerViewModel must already be assigned, because the printer id is read from it each
        // time the template name is requested.
        return NavigationManagementService.GetFrameComponentDataTemplate(MarkerViewModel.PrinterId);
      }
    }

    protected override ITextViewModel SetTextModel(ITextViewModel value)
    {
      // A frame carries no text model, so any attempt to set one throws.
      throw new NotSupportedException();
    }

    public override bool IsMetadataSupported => false;

    public override void OnMediaChanged()
    {
      base.OnMediaChanged();
      // BorderThickness is constant, but the notification makes bindings read it again after a
      // media change.
      RaisePropertyChanged(nameof(BorderThickness));
    }

    public int Right
    {
      get { return right; }
      set
      {
        if (right == value)
          return;
        right = value;
        RaisePropertyChanged(nameof(Right));
      }
    }

    /// <summary>
    /// This and the next four plain properties raise no change notification, so bindings won't see
    /// later assignments.
    /// </summary>
    public int RightLeftBorderWidth
    {
      get { return isRightLeftBorderWidth; }
      set { isRightLeftBorderWidth = value; }
    }

    public int TopBottomBorderHeight
    {
      get { return isTopBottomBorderHeight; }
      set { isTopBottomBorderHeight = value; }
    }

    public int MinFontSpaceHeight
    {
      get { return isMinFontSpaceHeight; }
      set { isMinFontSpaceHeight = value; }
    }

    public FrameType FrameType
    {
      get { return frameType; }
      set
      {
        if (frameType == value)
          return;
        frameType = value;
        RaisePropertyChanged(nameof(FrameType));
      }
    }

    public double BorderThickness => 3.0;

    /// <summary>
    /// The cut colour never matches a red foreground: a "Red" foreground gets the hex colour, and
    /// any other foreground, including null, gets "Red".
    /// </summary>
    public string CutColor => ForegroundColor == "Red" ? "#ffdc3e" : "Red";

    public IGeometryComponentViewModel FrameGeometryFront
    {
      get { return isFrameGeometryFront; }
      set { isFrameGeometryFront = value; }
    }

    public IGeometryComponentViewModel FrameGeometryBack
    {
      get { return isFrameGeometryBack; }
      set { isFrameGeometryBack = value; }
    }

    public override void Refresh(bool updateRibbon)
    {
      // The single-argument overload always refreshes the parent as well.
      Refresh(updateRibbon, true);
    }

    public override void Refresh(bool updateRibbon, bool refreshParent)
    {
      base.Refresh(updateRibbon, refreshParent);

      // PreRefresh runs after the base refresh and before the children are configured, so
      // ConfigureChannel copies whatever Left and Top the component holds at that point.
      NavigationManagementService.PreRefresh(MarkerViewModel.PrinterId, this);

      ConfigureChannel(FrameGeometryFront);
      ConfigureChannel(FrameGeometryBack);

      if (updateRibbon)
      {
        // The published length is the marker width divided by 12; for example, a width of 120
        // gives a MarkerLength of 10.0.
        EventAggregator.GetEvent<SettingsChangedEvent<MarkerLength>>().Publish(new MarkerLength(MarkerViewModel.Width / 12.0));
      }
    }

    private void ConfigureChannel(IComponentViewModel isFrameGeometryFront)
    {
      // The same method serves both the front and back children. The parameter only shares its
      // name with a field.
      isFrameGeometryFront.MarkerViewModel = MarkerViewModel;
      isFrameGeometryFront.Left = Left;
      isFrameGeometryFront.Top = Top;
    }
  }
}

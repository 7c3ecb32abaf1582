/*
 * Image component placed in the marker grid, holding the BitmapImage to display. Refresh runs the
 * base refresh and stops there if the component is hidden. Otherwise it hands the component to the
 * navigator service's PreRefresh, then sets the horizontal alignment from the image settings and
 * the marker's frame width.
 */
namespace Ralsalor.Markers.Components.ViewModels
{
  using System.Windows;
  using System.Windows.Media.Imaging;
  using Business.Service;
  using Core.MarkerComponents;
  using Core.Services;
  using Core.ViewModels.MarkerComponents;
  using Norbeza.Core.Components.Enums;
  using Norbeza.Core.Components.Models.Ralsalor.Abstract;
  using Prism.Events;
  using Alignment = Norbeza.Core.Components.Enums.Alignment;
  using IImageSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IImageSettings;

  public class ImageComponentViewModel : GridComponentViewModel, IImageComponentViewModel
  {
    /// <summary>
    /// This field hides the base class's protected field of the same name; the constructor assigns
    /// the same service to both.
    /// </summary>
    private readonly INavigatorManagementService NavigatorManagementService;
    private BitmapImage isImageData;

    public BitmapImage ImageData
    {
      get { return isImageData; }
      set
      {
        if (Equals(value, isImageData))
          return;
        isImageData = value;
        RaisePropertyChanged(nameof(ImageData));
      }
    }
    public ImageComponentViewModel(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService, IAddRemoveMarkerService addRemoveMarkerService) : base(
      eventAggregator, navigatorManagementService, addRemoveMarkerService)
    {
      NavigatorManagementService = navigatorManagementService;
      Model = new TextViewModel(null);
    }

    /// <summary>
    /// Determines whether the component can receive focus.
    /// </summary>
    public bool IsFocussable => !MarkerViewModel.IsReadOnly;

    public override string DataTemplateName => DataTemplateConstants.Image;

    public override void Refresh(bool updateRibbon)
    {
      Refresh(updateRibbon, true);
    }

    public override void Refresh(bool updateRibbon, bool refreshParent)
    {
      base.Refresh(updateRibbon, refreshParent);

      // Hidden components still get the base refresh but skip PreRefresh and the alignment update.
      if (IsHidden)
        return;
      
      NavigatorManagementService.PreRefresh(MarkerViewModel.PrinterId, this);

      // If Settings is not image settings, the previous ShowAligment is kept.
      if (!(Settings is IImageSettings imageSettings)) return;

      // Centring requires both Center alignment and a positive frame width. For example, a width
      // of 2 gives Center, while a width of 0 or null gives Left, because the lifted comparison
      // with null is false.
      ShowAligment = imageSettings.Alignment == Alignment.Center && CalculateFrameWidth() > 0 ? HorizontalAlignment.Center : HorizontalAlignment.Left;
    }

    public override bool IsMetadataSupported => false;
  }
}

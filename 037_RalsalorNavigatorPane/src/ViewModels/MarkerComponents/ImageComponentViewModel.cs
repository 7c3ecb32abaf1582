/*
 * Presents an image marker component to the view, holding the bitmap to show and raising change
 * notification when it is replaced. Refresh runs the base refresh, stops for hidden components,
 * notifies the navigator management service with the marker's printer id, then sets horizontal
 * alignment from the image settings.
 */
using Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.Services;
using Ralsalor.NavigatorPane.MarkerComponents;
using System.Windows;
using System.Windows.Media.Imaging;
using MarkerComponentAlignment = Ralsalor.Core.MarkerComponents.Alignment;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class ImageComponentViewModel : GridComponentViewModel, Core.ViewModels.MarkerComponents.IImageComponentViewModel
    {
        private readonly INavigatorManagementService navigatorManagementService;

        public ImageComponentViewModel(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService, IAddRemoveMarkerService addRemoveMarkerService) : base(eventAggregator, navigatorManagementService, addRemoveMarkerService)
        {
            this.navigatorManagementService = navigatorManagementService;
        }

        private BitmapImage imageData;
        public BitmapImage ImageData
        {
            get { return imageData; }
            set
            {
                // Skips the notification when the same bitmap, or null twice, is assigned.
                if (Equals(value, imageData))
                {
                    return;
                }
                imageData = value;
                RaisePropertyChanged(nameof(ImageData));
            }
        }

        /// <summary>
        /// Focus is only allowed while the owning marker is editable.
        /// </summary>
        public bool IsFocussable => !MarkerViewModel.IsReadOnly;

        public override string DataTemplateName
        {
            get { return nameof(ImageComponentViewModel); }
        }

        public override void Refresh(bool updateRibbon)
        {
            base.Refresh(updateRibbon);
            if (IsHidden)
            {
                return;
            }

            // Runs only for visible components, before the settings are read.
            navigatorManagementService.PreRefresh(MarkerViewModel.PrinterId, this);

            var imageSettings = Settings as Core.MarkerComponents.IImageSettings;
            if (imageSettings == null)
            {
                // Without image settings the previous ShowAligment value is kept.
                return;
            }

            // CenterFrame with a frame width of 0 still gives Left, as does any other alignment.
            ShowAligment = imageSettings.Alignment == MarkerComponentAlignment.CenterFrame && (CalculateFrameWidth() is decimal frameWidth && frameWidth > 0) ? HorizontalAlignment.Center : HorizontalAlignment.Left;
        }
    }
}

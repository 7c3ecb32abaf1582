/*
 * Shows a barcode as a bitmap built from raw image bytes, always using one fixed view template.
 * Setting ImageByteArray notifies ImageData as well, so bindings ask the bitmap factory again for
 * the new bytes. Refresh follows the same steps as the one-dimensional barcode: it uses a data
 * source reader to fill the view model from the marking document, then updates the variable and
 * fixed flags and syncs inline content for non-editable sources. The difference is that
 * base.Refresh runs before the settings check.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Markers.Components.ViewModels {
    public class BarcodeImageViewModel : BarcodeComponentViewModel, IBarcodeImageViewModel {
        private readonly IComponentDataSourceService componentDataSourceService;
        private readonly IBitmapImageFactory bitmapImageFactory;

        public BarcodeImageViewModel(IEventAggregator eventAggregator, 
            INavigatorManagementService navigatorManagementService, IAddRemoveMarkerService addRemoveMarkerService,
            IComponentDataSourceService componentDataSourceService, IFixedTextCommandService fixedTextCommandService,
            ITextChangedService textChangedService, IClipboardServiceWrapper clipboardServiceWrapper,
            IBitmapImageFactory bitmapImageFactory) : base(eventAggregator, navigatorManagementService, addRemoveMarkerService, componentDataSourceService,
            fixedTextCommandService, textChangedService, clipboardServiceWrapper) {
            this.componentDataSourceService = componentDataSourceService;
            this.bitmapImageFactory = bitmapImageFactory;
        }

        /// <summary>
        /// Calls the factory on every read, and nothing is cached here.
        /// </summary>
        public BitmapImage ImageData {
            get { return bitmapImageFactory.CreateFor(ImageByteArray); }
        }

        private byte[] imageByteArray;
        public byte[] ImageByteArray {
            get {
                return imageByteArray;
            }
            set {
                // Prism's SetProperty runs the callback only when the array reference changes, so
                // ImageData is re-announced only for a new array.
                SetProperty( ref imageByteArray, value, () => {
                    RaisePropertyChanged(nameof(ImageData));
                });
            }
        }

        public override string DataTemplateName {
            get {
                return "BarcodeImageTemplate";
            }
        }

        public override void Refresh(bool updateRibbon) {
            Refresh(updateRibbon, true);
        }

        public override void Refresh(bool updateRibbon, bool refreshParent) {
            // Runs before the settings check, so validation results are cleared even when the
            // settings are not barcode settings.
            base.Refresh(updateRibbon, refreshParent);

            IBarcodeSettings barcodeSettings = Settings as IBarcodeSettings;
            if (barcodeSettings == null)
                return;

            // A hidden component skips the reader, so its data and flags stay as they were.
            if (IsHidden)
                return;

            var componentDataSourceReader = componentDataSourceService.GetReader(barcodeSettings);
            if (componentDataSourceReader == null)
                return;

            // MarkingDocument comes from Init and is null if Init was not called first.
            componentDataSourceReader.Evaluate(this, MarkingDocument);

            NavigatorManagementService.PreRefresh(MarkerViewModel.PrinterId, this);

            IsVariable = componentDataSourceService.IsVariable(Settings);
            IsFixed = componentDataSourceService.IsFixed(Settings);
            if (!componentDataSourceService.IsEditable(Settings)) {
                SyncInlineDataNoHistory(this.EncodedTextModel.InlineContent, refreshParent);
            }
        }
    }
}

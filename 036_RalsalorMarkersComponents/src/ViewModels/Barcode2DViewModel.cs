/*
 * View model that shows a two-dimensional barcode component and refreshes its state from the
 * component's data source. Refresh runs the base refresh first. It stops early unless the settings
 * are barcode settings, the component is visible and the data source service supplies a reader.
 * Past those checks it evaluates the source, notifies the navigator service and updates the
 * variable and fixed flags.
 */
using System;
using System.Windows.Media.Imaging;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Business.Command;
using Ralsalor.Business.Service;
using Prism.Events;
using System.Collections.ObjectModel;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;

namespace Ralsalor.Markers.Components.ViewModels
{
    public class Barcode2DViewModel : BarcodeComponentViewModel, IBarcode2DViewModel
    {
        private BitmapImage imageData;
        private readonly IComponentDataSourceService _componentDataSourceService;


        public Barcode2DViewModel(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService, IAddRemoveMarkerService addRemoveMarkerService, IComponentDataSourceService componentDataSourceService, IFixedTextCommandService fixedTextCommandService, ITextChangedService textChangedService, IClipboardServiceWrapper clipboardServiceWrapper)
            : base(eventAggregator, navigatorManagementService, addRemoveMarkerService, componentDataSourceService, fixedTextCommandService, textChangedService, clipboardServiceWrapper)
        {
           
            _componentDataSourceService = componentDataSourceService;
        }

        public BitmapImage ImageData
        {
            get { return imageData; }
            set
            {
                // Skips the change notification when Equals reports the new image equal to the
                // current one, so setting the same value raises no event.
                if (Equals(value, imageData))
                {
                    return;
                }
                imageData = value;
                RaisePropertyChanged("ImageData");
            }
        }

        public override string DataTemplateName
        {
            get { return "Barcode2DComponentTemplate"; }
        }

        public override void Refresh(bool updateRibbon)
        {
            base.Refresh(updateRibbon);

            // The alias decides which IBarcodeSettings this cast tests for; settings that do not
            // implement it end the refresh after the base step.
            IBarcodeSettings settings = Settings as IBarcodeSettings;
            if (null == settings)
            {
                return;
            }
            if (IsHidden)
            {
                return;
            }
            var componentDataSourceReader = _componentDataSourceService.GetReader(settings);
            if (null == componentDataSourceReader)
            {
                return;
            }

            componentDataSourceReader.Evaluate(this, MarkingDocument);
            NavigatorManagementService.PreRefresh(MarkerViewModel.PrinterId, this);
            IsVariable = _componentDataSourceService.IsVariable(Settings);
            IsFixed = _componentDataSourceService.IsFixed(Settings);

            // For sources that are not editable, the inline content of the encoded text is synced
            // without adding a history entry.
            if (!_componentDataSourceService.IsEditable(Settings))
            {
                SyncInlineDataNoHistory(EncodedTextModel.InlineContent);
            }
        }
    }
}

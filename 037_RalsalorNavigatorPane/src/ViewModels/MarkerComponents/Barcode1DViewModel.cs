/*
 * Presents a one-dimensional barcode component in the navigator pane. Refresh first lets the base
 * class refresh, then loads ShowText, ShowChecksum and the inverted DoNotRenderChecksum flag into
 * bindable properties. It then asks the data source service for a reader, which evaluates the
 * component against the document given to Init. After evaluation, the same service decides the
 * variable and fixed flags and whether the shown text is forced to the encoded text. When the
 * settings are not barcode settings, or the component is hidden, the refresh stops early.
 */
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Service;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class Barcode1DViewModel : BarcodeComponentViewModel, IBarcode1DViewModel
    {
        private readonly IComponentDataSourceService _componentDataSourceService;
        private bool _renderChecksum;
        private bool _showChecksum;
        private bool _showText;

        public Barcode1DViewModel(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService, IAddRemoveMarkerService addRemoveMarkerService, IComponentDataSourceService componentDataSourceService, Func<ISetFixedTextCommand> createSetFixedTextCommand) : base(eventAggregator, navigatorManagementService, addRemoveMarkerService, componentDataSourceService, createSetFixedTextCommand)
        {
            _componentDataSourceService = componentDataSourceService;
        }

        /// <summary>
        /// Null when Settings is not one-dimensional barcode settings, which is why
        /// DataTemplateName checks it first.
        /// </summary>
        public IBarcode1DSettings Barcode1DSettings => Settings as IBarcode1DSettings;

        public override string DataTemplateName
        {
            get
            {
                if (Barcode1DSettings == null)
                    return null;

                // The template name is the code type's text, so each BarcodeType value selects the
                // data template with that same name.
                return string.Format("{0}", Barcode1DSettings?.CodeType);
            }
        }

        public override void Refresh(bool updateRibbon)
        {
            // This check comes before base.Refresh, so settings of another kind skip the whole
            // refresh, including the base part.
            var barcodeSettings = Settings as IBarcodeSettings;
            if (barcodeSettings == null)
                return;

            base.Refresh(updateRibbon);
            // A hidden component keeps its previous values and is not evaluated again.
            if (IsHidden)
                return;

            ShowText = Barcode1DSettings.ShowText;
            ShowChecksum = Barcode1DSettings.ShowChecksum;
            // The settings store the negative form, so a stored false means the checksum is drawn.
            RenderChecksum = !Barcode1DSettings.DoNotRenderChecksum;

            var reader = _componentDataSourceService.GetReader(barcodeSettings);
            // Without a reader for the data source, evaluation, the pre-refresh call and the flag
            // updates are all skipped.
            if (reader == null)
                return;

            // Evaluation passes MarkingDocument, which stays null until Init has been called on
            // this view model.
            reader.Evaluate(this, MarkingDocument);
            NavigatorManagementService.PreRefresh(MarkerViewModel.PrinterId, this);
            IsVariable = _componentDataSourceService.IsVariable(Settings);
            IsFixed = _componentDataSourceService.IsFixed(Settings);
            if (!_componentDataSourceService.IsEditable(Settings))
                SetTextNoHistory(EncodedText);
        }

        public bool ShowChecksum
        {
            get => _showChecksum;
            set
            {
                // Assigning the current value returns early, so bindings are only notified of real
                // changes; the two setters below follow the same pattern.
                if (value == _showChecksum)
                    return;

                _showChecksum = value;
                RaisePropertyChanged(nameof(ShowChecksum));
            }
        }

        public bool RenderChecksum
        {
            get => _renderChecksum;
            set
            {
                if (value == _renderChecksum)
                    return;

                _renderChecksum = value;
                RaisePropertyChanged(nameof(RenderChecksum));
            }
        }

        public bool ShowText
        {
            get => _showText;
            set
            {
                if (value == _showText)
                    return;

                _showText = value;
                RaisePropertyChanged(nameof(ShowText));
            }
        }
    }
}

/*
 * Shows a one-dimensional barcode component, whose display flags and encoded data are refreshed
 * from the barcode's settings. Refresh first checks that the settings are barcode settings and
 * then runs the base refresh. If the component is not hidden, it copies the checksum and text
 * flags. It then asks the data source service for a reader that fills this view model from
 * MarkingDocument, and finally updates the variable and fixed flags. For non-editable sources, the
 * inline content is synced without undo history.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities;
using System.Collections.ObjectModel;

namespace Ralsalor.Markers.Components.ViewModels {
    /// <summary>
    /// Picks its view template by barcode code type and exposes the checksum and text flags for
    /// binding.
    /// </summary>
    public class Barcode1DViewModel : BarcodeComponentViewModel, IBarcode1DViewModel {
        /// <summary>
        /// Kept separately from the base so Refresh can get a reader and ask the variable, fixed
        /// and editable questions.
        /// </summary>
        private readonly IComponentDataSourceService componentDataSourceService;

        public Barcode1DViewModel(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService,
            IAddRemoveMarkerService addRemoveMarkerService,  IComponentDataSourceService componentDataSourceService,
            IFixedTextCommandService fixedTextCommandService, ITextChangedService textChangedService,
            IClipboardServiceWrapper clipboardServiceWrapper):
            base(eventAggregator, navigatorManagementService, addRemoveMarkerService, componentDataSourceService,
                fixedTextCommandService, textChangedService, clipboardServiceWrapper) {
            this.componentDataSourceService = componentDataSourceService;
        }

        /// <summary>
        /// Is null when Settings is missing or is not one-dimensional barcode settings.
        /// </summary>
        public IBarcode1DSettings Barcode1DSettings {
            get {
                return Settings as IBarcode1DSettings;
            }
        }

        /// <summary>
        /// Builds the template name from the code type's string form, so a code type X gives
        /// "XTemplate". It returns null when there are no one-dimensional settings, and the view
        /// then has no name to match.
        /// </summary>
        public override string DataTemplateName {
            get {
                return Barcode1DSettings != null ? $"{Barcode1DSettings?.CodeType}Template" : null;
            }
        }

        /// <summary>
        /// Forwards with refreshParent set to true, so a plain refresh also refreshes the parent.
        /// </summary>
        public override void Refresh(bool updateRibbon) {
            Refresh(updateRibbon, true);
        }

        public override void Refresh(bool updateRibbon, bool refreshParent) {
            // Checked before base.Refresh, so a component without barcode settings skips even the
            // base refresh, including clearing its validation list.
            IBarcodeSettings barcodeSettings = Settings as IBarcodeSettings;
            if (barcodeSettings == null)
                return;

            base.Refresh(updateRibbon, refreshParent);

            if (IsHidden)
                return;

            ShowText = Barcode1DSettings.ShowText;
            ShowChecksum = Barcode1DSettings.ShowChecksum;
            // The settings store a "do not render" flag, so it is inverted to give a positive
            // RenderChecksum.
            RenderChecksum = !Barcode1DSettings.DoNotRenderChecksum;

            // If the service has no reader for these settings, the method stops here, and the
            // variable and fixed flags keep their previous values.
            var componentDataSourceReader = componentDataSourceService.GetReader(barcodeSettings);
            if (componentDataSourceReader == null)
                return;

            // The reader gets whatever document Init supplied, which is null if Init was never
            // called.
            componentDataSourceReader.Evaluate(this, MarkingDocument);

            NavigatorManagementService.PreRefresh(MarkerViewModel.PrinterId, this);

            IsVariable = componentDataSourceService.IsVariable(Settings);
            IsFixed = componentDataSourceService.IsFixed(Settings);
            // For sources the user cannot edit, the encoded text's inline content is pushed back
            // without adding undo history, with refreshParent passed along.
            if (!componentDataSourceService.IsEditable(Settings)) {
                SyncInlineDataNoHistory(EncodedTextModel.InlineContent, refreshParent);
            }
        }

        private bool showChecksum;
        public bool ShowChecksum {
            get {
                return showChecksum;
            }
            set {
                // The equality check keeps repeated refreshes from raising change notifications.
                if (value == showChecksum)
                    return;

                showChecksum = value;
                RaisePropertyChanged(nameof(ShowChecksum));
            }
        }

        private bool renderChecksum;
        public bool RenderChecksum {
            get {
                return renderChecksum;
            }
            set {
                if (value == renderChecksum)
                    return;

                renderChecksum = value;
                RaisePropertyChanged(nameof(RenderChecksum));
            }
        }

        private bool showText;
        public bool ShowText {
            get {
                return showText;
            }
            set {
                if (value == showText)
                    return;

                showText = value;
                RaisePropertyChanged(nameof(ShowText));
            }
        }
    }
}

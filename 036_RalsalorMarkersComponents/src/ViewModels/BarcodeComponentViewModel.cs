/*
 * Serves as the shared base for barcode component view models and holds the encoded text, the
 * barcode colour, the variable flag and the edit command. The encoded text exists both as a string
 * and as a text model. Setting the model also sets the string, and setting the string writes into
 * the model's first inline item, so the two stay in step. Incoming text models that carry metadata
 * are flattened into plain text, because barcodes report no metadata support. Init must store the
 * marking document before subclasses pass it to a data source reader during Refresh.
 */
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Service;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Markers.Components.ViewModels {
    public abstract class BarcodeComponentViewModel : EditableGridComponentViewModel, IBarcodeViewModel {
        private ITextViewModel encodedTextModel;
        private string encodedText;
        private string barcodeColor;
        /// <summary>
        /// Set only through Init, and stays null until Init is called.
        /// </summary>
        protected internal IMarkingDocument MarkingDocument;

        protected BarcodeComponentViewModel(IEventAggregator eventAggregator, 
            INavigatorManagementService navigatorManagementService,
            IAddRemoveMarkerService addRemoveMarkerService, IComponentDataSourceService componentDataSourceService,
            IFixedTextCommandService fixedTextCommandService, ITextChangedService textChangedService, IClipboardServiceWrapper clipboardServiceWrapper) : 
            
            base(eventAggregator, navigatorManagementService, addRemoveMarkerService, componentDataSourceService, fixedTextCommandService, clipboardServiceWrapper, textChangedService) {
            // The constructor starts with an empty text model, which goes through the SetTextModel
            // override, and a command that only moves focus into the component.
            FontSize = 12;
            this.Model = new TextViewModel(null);
            this.startEdit = new DelegateCommand(StartEditCommand);
        }

        /// <summary>
        /// Reads value.Metadata first, so value must not be null. A model without metadata is used
        /// as it is. Otherwise a new plain TextViewModel is built from the joined value and keeps
        /// only the Id, so the metadata is dropped.
        /// </summary>
        protected override ITextViewModel SetTextModel(ITextViewModel value) {
            ITextViewModel textViewModel;
            //copy to avoid unwanted behavours
            if (!value.Metadata.Any())
                textViewModel = value;
            else {
                var textModel = new TextViewModel(value.JoinedValue) {
                    Id = value.Id,
                };
                textViewModel = textModel;
            }

            return base.SetTextModel(textViewModel);
        }

        public override bool IsMetadataSupported { get; } = false;
        
        private void StartEditCommand() {
            IsFocused = true;
        }

        /// <summary>
        /// The encoded string, which mirrors the first inline item of EncodedTextModel.
        /// </summary>
        public string EncodedText {
            get {
                return encodedText;
            }
            set {
                if (value == encodedText)
                    return;
                // Only the first inline item is updated; when there is no model or the model has
                // no items, only the string changes.
                if (EncodedTextModel?.InlineContent?.Count > 0) {
                    if (EncodedTextModel.InlineContent[0].TextValue != value) {
                        EncodedTextModel.InlineContent[0].TextValue = value;
                    }
                }
                
                encodedText = value;
                RaisePropertyChanged(nameof(EncodedText));
            }
        }

        public ITextViewModel EncodedTextModel {
            get {
                return encodedTextModel;
            }
            // EncodedText is assigned before the content comparison, so the string is refreshed
            // even when the model is kept. Its setter writes into the first inline item of the
            // model held at that moment, which is the one about to be replaced.
            set {
                EncodedText = value.JoinedValue;
                // A model with equal content keeps the existing instance.
                if (value.ContentEquals(encodedTextModel))
                    return;

                encodedTextModel = value;
                // Raises a change for EncodedText rather than EncodedTextModel.
                RaisePropertyChanged(nameof(EncodedText));
            }
        }

        public string BarcodeColor {
            get {
                return barcodeColor;
            }
            set {
                if (value == barcodeColor)
                    return;

                barcodeColor = value;
                RaisePropertyChanged(nameof(BarcodeColor));
            }
        }

        private readonly DelegateCommand startEdit;
        public override DelegateCommand StartEdit {
            get {
                return startEdit;
            }
        }


        /// <summary>
        /// Reads through MarkerViewModel, which must be set before this is read.
        /// </summary>
        public int OrderingNumber {
            get {
                return MarkerViewModel.OrderingNumber;
            }
        }

        private bool isVariable;
        public bool IsVariable {
            get { return isVariable; }
            // Has no equality check, so every assignment, including Refresh's, raises a change
            // notification.
            set {
                isVariable = value;
                RaisePropertyChanged(nameof(IsVariable));
            }
        }

        public void Init(IMarkingDocument document) {
            MarkingDocument = document;
        }

        /// <summary>
        /// The component can take focus only while its marker is not read-only, and MarkerViewModel
        /// must be set.
        /// </summary>
        public bool IsFocusable {
            get { return !MarkerViewModel.IsReadOnly; }
        }
    }
}

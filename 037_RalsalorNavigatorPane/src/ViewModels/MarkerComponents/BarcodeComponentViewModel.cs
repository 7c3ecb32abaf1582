/*
 * Base for barcode component view models. It adds encoded text and colour as properties that
 * notify on change, and a StartEdit command that only focuses the component. It also holds the
 * marking document that derived classes use when they evaluate data. Init must set that document
 * before a refresh evaluates the barcode.
 */
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Helpers;
using Ralsalor.Business.Service;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Domain.Entities;
using System;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public abstract class BarcodeComponentViewModel : EditableGridComponentViewModel, IBarcodeViewModel
    {
        private string _encodedText;
        private string _barcodeColor;

        /// <summary>
        /// Set only through Init; derived classes read it during refresh.
        /// </summary>
        protected internal IMarkingDocument MarkingDocument;
        private readonly DelegateCommand _startEdit;
        private bool _isVariable;

        protected BarcodeComponentViewModel(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService, IAddRemoveMarkerService addRemoveMarkerService, IComponentDataSourceService componentDataSourceService, Func<ISetFixedTextCommand> createSetFixedTextCommand) : base(eventAggregator, navigatorManagementService, addRemoveMarkerService, componentDataSourceService, createSetFixedTextCommand)
        {
            // The command is built without a can-execute check, so it is always enabled.
            _startEdit = new DelegateCommand(DoStartEdit);
        }

        private void DoStartEdit()
        {
            IsFocused = true;
        }

        public string EncodedText
        {
            get => _encodedText;
            set
            {
                // Equal strings return early and raise no PropertyChanged event.
                if (value == _encodedText)
                    return;

                _encodedText = value;
                RaisePropertyChanged(nameof(EncodedText));
            }
        }

        public string BarcodeColor
        {
            get => _barcodeColor;
            set
            {
                if (value == _barcodeColor)
                    return;

                _barcodeColor = value;
                RaisePropertyChanged(nameof(BarcodeColor));
            }
        }

        public override DelegateCommand StartEdit => _startEdit;

        /// <summary>
        /// Read straight from the owning marker, so this class raises no change event when the
        /// marker's number changes.
        /// </summary>
        public int OrderingNumber => MarkerViewModel.OrderingNumber;

        public bool IsVariable
        {
            get => _isVariable;
            set
            {
                // Unlike the other setters there is no equality check, so assigning the same value
                // still raises PropertyChanged, as happens on each Refresh.
                _isVariable = value;
                RaisePropertyChanged(nameof(IsVariable));
            }
        }

        public void Init(IMarkingDocument document)
        {
            MarkingDocument = document;
        }

        /// <summary>
        /// Worked out on each read from the marker's read-only flag.
        /// </summary>
        public bool IsFocusable => !MarkerViewModel.IsReadOnly;
    }
}

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    using Microsoft.Practices.ObjectBuilder2;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.ViewModel;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Core.Services;
    using Ralsalor.Printing.MkSeriesDevices.Navigator;

    using BarcodeType = Ralsalor.Core.MarkerComponents.BarcodeType;
    using Orientation = Ralsalor.Core.MarkerComponents.Orientation;

    /// <summary>
    /// Represents a view model for common dialog region for concrete barcodes with an action command.
    /// </summary>
    public class EditBarcodeDialogViewModel : NotificationObject, IEditBarcodeDialogViewModel
    {
        private BarcodeItemViewModel _selectedBarcodeItem;

        //chain of responsibility for confirmation of changes in grid.
        private IList<IComponentSettings> _componentSettings;
        private decimal _mediaHeight;
        private int _rowIndex;
        private int _colIndex;
        private bool _autoLength;
        private Orientation _orientation;
        private int _area;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="barcodeTypes">Barcode type view models offered in the dialog.</param>
        public EditBarcodeDialogViewModel(IBarcodeTypeViewModel[] barcodeTypes)
        {
            ApplyBarcodeCommand = new DelegateCommand(ApplyBarcodeType, CanApplyBarcodeType);

            // Maps each offered barcode type to the editor that handles it; a type listed by two
            // editors makes Add throw.
            BarcodeMenuItems = new Dictionary<BarcodeItemViewModel, IBarcodeTypeViewModel>();
            foreach (IBarcodeTypeViewModel barcodeTypeViewModel in barcodeTypes)
            {
                foreach (BarcodeItemViewModel barcodeBarcodeType in barcodeTypeViewModel.BarcodeTypes)
                {
                    BarcodeMenuItems.Add(barcodeBarcodeType, barcodeTypeViewModel);
                }
            }
        }

        /// <summary>
        /// Gets list of barcode menu items with their barcode type view model.
        /// </summary>
        public Dictionary<BarcodeItemViewModel, IBarcodeTypeViewModel> BarcodeMenuItems
        {
            get;
        }

        /// <summary>
        /// Instructs command to reevaluate binding.
        /// </summary>
        public void RequeryCommand()
        {
            ApplyBarcodeCommand.RaiseCanExecuteChanged();
        }

        private bool CanApplyBarcodeType()
        {
            // Apply stays disabled until Init has supplied settings and a non-zero media height,
            // and until the selected editor validates.
            return SelectedBarcodeItem != null
                && SelectedBarcodeTypeViewModel.Validate()
                && _componentSettings != null
                && 0 != _mediaHeight;
        }

        private void ApplyBarcodeType()
        {
            // The editor owning the selected type writes the change into the cell, receiving the
            // type id it needs for 1D codes.
            BarcodeMenuItems[SelectedBarcodeItem].ConfirmBarcode(_componentSettings, _mediaHeight, _rowIndex, _colIndex, _area, SelectedBarcodeItem.BarcodeId);
        }

        /// <summary>
        /// Gets or sets a selected barcode item.
        /// </summary>
        public BarcodeItemViewModel SelectedBarcodeItem
        {
            get
            {
                return _selectedBarcodeItem;
            }
            set
            {
                // Assigning null throws here, so a selection must never be cleared through this
                // setter.
                if (value.Equals(_selectedBarcodeItem))
                {
                    return;
                }
                _selectedBarcodeItem = value;
                RaisePropertyChanged(() => SelectedBarcodeItem);
                // The dependent properties are notified too, so the editor template and the
                // command state follow the selection.
                RaisePropertyChanged(() => SelectedBarcodeTypeViewModel);
                RaisePropertyChanged(() => SelectedBarcodeEditItem);
                this.ApplyBarcodeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets selected barcode item that is used for giving back barcode type name.
        /// </summary>
        public BarcodeEditItemViewModel SelectedBarcodeEditItem
        {
            // A new wrapper is built on each read, which lets the template selector see the
            // current type.
            get { return new BarcodeEditItemViewModel(SelectedBarcodeItem, SelectedBarcodeTypeViewModel); }
        }

        /// <summary>
        /// Gets a barcode type editing view model by selected barcode item name to provide concrete DataTemplates.
        /// </summary>
        public IBarcodeTypeViewModel SelectedBarcodeTypeViewModel
        {
            get
            {
                // Throws if the selected item does not belong to BarcodeMenuItems.
                return SelectedBarcodeItem != null ? BarcodeMenuItems[SelectedBarcodeItem] : null;
            }
        }

        /// <summary>
        /// Gets the command applying the selected barcode type to the cell.
        /// </summary>
        public DelegateCommand ApplyBarcodeCommand
        {
            get;
        }

        /// <summary>
        /// Gets or sets a auto length bool.
        /// </summary>
        public bool AutoLength
        {
            get { return _autoLength; }
            private set
            {
                if (value == _autoLength)
                {
                    return;
                }
                _autoLength = value;
                RaisePropertyChanged(() => AutoLength);
            }
        }

        /// <summary>
        /// Gets the box with of the barcode
        /// </summary>
        public int CellWidth { get; private set; }

        /// <summary>
        /// Gets the box height of the barcode
        /// </summary>
        public int CellHeight { get; private set; }

        /// <summary>
        /// Initiailzes the window and constructs the chain of confirmation by shared fields in viewmodel.
        /// </summary>
        /// <param name="componentSettings">MarkerSettings used for changing the cell to barcode region</param>
        /// <param name="mediaHeight">Height of the media</param>
        /// <param name="maxSizes">Gets max width and hight using barcode specific calculation.</param>
        /// <param name="orientation">Orientation of the component</param>
        /// <param name="gridPosition">Grid positoion of the cell which will become barcode</param>
        /// <param name="currentSettings">Barcode settings of underlying component else null</param>
        public void Init(IList<IComponentSettings> componentSettings, decimal mediaHeight, Size maxSizes, Orientation orientation, GridPosition gridPosition, IBarcodeSettings currentSettings)
        {
            _area = gridPosition.Area;
            _orientation = orientation;
            CellHeight = maxSizes.Height;
            // Zero width means continuous media: auto length is enabled and width is assumed to be
            // 10 times height.
            if (maxSizes.Width == 0)
            {
                AutoLength = true;
                CellWidth = (maxSizes.Height * 10);
            }
            // The conditional expression repeats the assignment from the if block.
            CellWidth = maxSizes.Width == 0 ? (maxSizes.Height * 10) : maxSizes.Width;

            // A rotated barcode swaps the limits: the cell width bounds the barcode height and the
            // cell height its width.
            if (orientation == Orientation.Clockwise || orientation == Orientation.CounterClockwise)
            {
                maxSizes.Height = CellWidth;
                maxSizes.Width = CellHeight;
            }

            _componentSettings = componentSettings;
            _mediaHeight = mediaHeight;
            _rowIndex = gridPosition.Row;
            _colIndex = gridPosition.Col;

            this.BarcodeMenuItems.Values.ForEach(z =>
            {
                // Sizes are converted from 1/12 mm to mm, and every editor is sized, not just the
                // selected one.
                z.SetInitialSize((decimal)maxSizes.Width / 12, (decimal)maxSizes.Height / 12);
                z.Validate();
            });
            // Must follow SetInitialSize, since saved sizes and dot sizes overwrite the defaults
            // it computed.
            CopyCurrentSettingsToViewModel(currentSettings);
        }

        /// <summary>
        /// Gets an angle to be rotated by.
        /// </summary>
        public int RotationAngle
        {
            get
            {
                return OrientationHelper.OrientationToRotateAngle(_orientation);
            }
        }

        /// <summary>
        /// A null or unrecognised settings object leaves the selection and all editors unchanged.
        /// </summary>
        private void CopyCurrentSettingsToViewModel(IBarcodeSettings settings)
        {
            // setup FROM barcode object to viewmodel
            var settings1D = settings as IBarcode1DSettings;
            if (settings1D != null)
            {
                // First throws unless some menu item's name matches the saved code type name.
                var barcode1DKeyValue = BarcodeMenuItems.First(z => z.Key.BarcodeName == settings1D.CodeType.ToString());
                var viewModel1D = barcode1DKeyValue.Value as IBarcode1DEditorViewModel;
                viewModel1D.WidthMm = settings.BarcodeWidth / 12M;
                viewModel1D.HeightMm = settings.BarcodeHeight / 12M;
                viewModel1D.ShowChecksum = settings1D.ShowChecksum;
                viewModel1D.ShowText = settings1D.ShowText;
                // Selection is set last, so the editor is already filled in when its template
                // appears.
                SelectedBarcodeItem = barcode1DKeyValue.Key;
            }
            var settingsQr = settings as IQrCodeSettings;
            if (settingsQr != null)
            {
                var barcodeQrKeyValue = BarcodeMenuItems.First(z => z.Key.BarcodeName == settingsQr.CodeType.ToString());
                var viewModel1D = barcodeQrKeyValue.Value as IBarcodeQrEditorViewModel;

                viewModel1D.WidthMm = settings.BarcodeWidth / 12M;
                viewModel1D.HeightMm = settings.BarcodeHeight / 12M;
                viewModel1D.DisableEci = settingsQr.DisableEci;
                viewModel1D.UseUtf8 = settingsQr.UseUtf8;
                viewModel1D.ErrorCorrectionLevel = settingsQr.ErrorCorrectionLevel;
                SelectedBarcodeItem = barcodeQrKeyValue.Key;
            }

            var settingsPdf417 = settings as IPdf417Settings;
            if (settingsPdf417 != null)
            {
                var barcodePdf417KeyValue = BarcodeMenuItems.First(z => z.Key.BarcodeName == settingsPdf417.CodeType.ToString());
                var viewModelPdf417 = barcodePdf417KeyValue.Value as IBarcodePdf417EditorViewModel;
                viewModelPdf417.WidthMm = settings.BarcodeWidth / 12M;
                viewModelPdf417.HeightMm = settings.BarcodeHeight / 12M;
                // NarrowElement is set before ErrorCorrectionLevel; each setter recalculates the
                // minimums and redraws the preview.
                viewModelPdf417.NarrowElement = settingsPdf417.DotSize;
                viewModelPdf417.ErrorCorrectionLevel = settingsPdf417.ErrorCorrectionLevel;
                viewModelPdf417.DisableEci = settingsPdf417.DisableEci;
                viewModelPdf417.UseUtf8 = settingsPdf417.UseUtf8;
                SelectedBarcodeItem = barcodePdf417KeyValue.Key;
            }

            var settingsDataMatrix = settings as IDataMatrixSettings;
            if (settingsDataMatrix != null)
            {
                var barcodeDataMatrixKeyValue = BarcodeMenuItems.First(z => z.Key.BarcodeName == settingsDataMatrix.CodeType.ToString());
                var viewModelDataMatrix = barcodeDataMatrixKeyValue.Value as IBarcodeDataMatrixEditorViewModel;
                viewModelDataMatrix.WidthMm = settings.BarcodeWidth / 12M;
                viewModelDataMatrix.HeightMm = settings.BarcodeHeight / 12M;
                viewModelDataMatrix.SelectedDotSize = settingsDataMatrix.DotSize;
                SelectedBarcodeItem = barcodeDataMatrixKeyValue.Key;
            }
        }
    }
}

/*
 * A dialog model for choosing a barcode type and editing its settings, which are then confirmed
 * for one grid cell. The constructor flattens every type view model's BarcodeTypes into one
 * dictionary, mapping each menu item to the type view model that lists it. Init must run before
 * applying. It stores the component settings, media height and grid position, seeds every type
 * view model with the cell size in millimetres, and loads any existing settings into the matching
 * editor and selects it. Selecting an item updates that type view model's active id and checksum
 * flags. Applying hands the stored context to the selected type view model's ConfirmBarcode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Services;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Services;
using Prism.Commands;
using Prism.Mvvm;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class EditBarcodeDialogViewModel : BindableBase, IEditBarcodeDialogViewModel
    {
        private readonly IBarcodeSizeCalculatorFacade barcodeSizeCalculatorFacade;
        private readonly IResolution resolution;
        private BarcodeItemViewModel selectedBarcodeItem;
        private IList<IComponentSettings> componentSettings;
        private decimal mediaHeight;
        private int gridPosRow;
        private int gridPosColumn;
        private bool autoLength;
        /// <summary>
        /// Set to true by SetInitialBarcode when loaded settings match one of its branches. While
        /// it is false, SetSelectedBarcode forces RenderChecksum on for 1D editors.
        /// </summary>
        private bool canDisableChecksumRendering;
        /// <summary>
        /// Several items can map to one type view model. An item that is Equals-equal to one
        /// already added makes Dictionary.Add throw in the constructor.
        /// </summary>
        private readonly Dictionary<BarcodeItemViewModel, IBarcodeTypeViewModel> barcodeMenuItems;
        private readonly DelegateCommand applyBarcodeCommand;
        private int cellWidth;
        private int cellHeight;
        private Orientation orientation;
        private int printerId;

        public Guid Id { get; }

        public Dictionary<BarcodeItemViewModel, IBarcodeTypeViewModel> BarcodeMenuItems => barcodeMenuItems;

        public EditBarcodeDialogViewModel(IBarcodeTypeViewModel[] barcodeTypes, IBarcodeSizeCalculatorFacade barcodeSizeCalculatorFacade, IResolution resolution)
        {
            this.barcodeSizeCalculatorFacade = barcodeSizeCalculatorFacade;
            this.resolution = resolution;
            Id = Guid.NewGuid();
            applyBarcodeCommand = new DelegateCommand(ApplyBarcode, CanApplyBarcode);
            barcodeMenuItems = new Dictionary<BarcodeItemViewModel, IBarcodeTypeViewModel>();
            foreach (var targetCodeType in barcodeTypes)
            {
                foreach (var sourceCodeType in targetCodeType.BarcodeTypes)
                {
                    BarcodeMenuItems.Add(sourceCodeType, targetCodeType);
                }
            }
        }

        /// <summary>
        /// CanApplyBarcode depends on the selected type view model's Validate result, which this
        /// class does not observe, so callers re-evaluate the command here after editing fields.
        /// </summary>
        public void RequeryCommand()
        {
            applyBarcodeCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The null check comes first so that SelectedBarcodeTypeViewModel is non-null before
        /// Validate runs. componentSettings and a non-zero mediaHeight only exist after Init.
        /// </summary>
        private bool CanApplyBarcode() => SelectedBarcodeItem != null && SelectedBarcodeTypeViewModel.Validate() && componentSettings != null && mediaHeight != 0M;

        private void ApplyBarcode()
        {
            // The printer id is gridPosition.Area, captured by Init.
            BarcodeMenuItems[SelectedBarcodeItem].ConfirmBarcode(
                componentSettings, mediaHeight, gridPosRow, gridPosColumn, printerId, SelectedBarcodeItem.BarcodeId);
        }

        public BarcodeItemViewModel SelectedBarcodeItem
        {
            get => selectedBarcodeItem;
            set
            {
                // Reselecting an Equals-equal item does nothing, so notifications and
                // SetSelectedBarcode run only on a real change.
                if (value.Equals(selectedBarcodeItem))
                {
                    return;
                }

                selectedBarcodeItem = value;
                RaisePropertyChanged(nameof(SelectedBarcodeItem));
                RaisePropertyChanged(nameof(SelectedBarcodeTypeViewModel));
                RaisePropertyChanged(nameof(SelectedBarcodeEditItem));
                SetSelectedBarcode();
                applyBarcodeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Finds the entry by BarcodeId rather than by key, then tells the owning type view model
        /// which of its ids is active. For 1D editors a loaded RenderChecksum value survives only
        /// if settings were loaded and the item allows disabling. Example: loaded
        /// DoNotRenderChecksum true on an item that allows disabling keeps RenderChecksum false.
        /// The same settings on an item that disallows it end up with RenderChecksum true.
        /// </summary>
        private void SetSelectedBarcode()
        {
            var item = BarcodeMenuItems.First(i => i.Key.BarcodeId == SelectedBarcodeItem.BarcodeId);
            item.Value.SelectedBarcodeId = item.Key.BarcodeId;
            if (!(item.Value is IBarcode1DEditorViewModel barcodeEditor))
            {
                return;
            }

            if (!canDisableChecksumRendering)
            {
                barcodeEditor.RenderChecksum = true;
            }

            barcodeEditor.CanDisableChecksumRendering = SelectedBarcodeItem.CanDisableChecksumRendering;

            if (!SelectedBarcodeItem.CanDisableChecksumRendering)
            {
                barcodeEditor.RenderChecksum = true;
            }
        }

        /// <summary>
        /// Builds a new instance on each read, pairing the item with its type view model.
        /// </summary>
        public BarcodeEditItemViewModel SelectedBarcodeEditItem => new BarcodeEditItemViewModel(SelectedBarcodeItem, SelectedBarcodeTypeViewModel);

        public IBarcodeTypeViewModel SelectedBarcodeTypeViewModel => SelectedBarcodeItem == null ? null : BarcodeMenuItems[SelectedBarcodeItem];

        public DelegateCommand ApplyBarcodeCommand => applyBarcodeCommand;

        public bool AutoLength
        {
            get => autoLength;
            private set => SetProperty(ref autoLength, value);
        }

        public int CellWidth
        {
            get => cellWidth;
            private set => cellWidth = value;
        }

        public int CellHeight
        {
            get => cellHeight;
            private set => cellHeight = value;
        }

        /// <summary>
        /// maxSizes is in dots. A width of 0 marks a cell without fixed length: AutoLength turns on
        /// and the width becomes ten times the height, e.g. height 80 gives 800. CellWidth and
        /// CellHeight keep the unswapped values.
        /// </summary>
        public void Init(IList<IComponentSettings> componentSettings, decimal mediaHeight, System.Drawing.Size maxSizes, Orientation orientation, GridPosition gridPosition, IBarcodeSettings currentSettings)
        {
            // Area is what ApplyBarcode later passes as the printer id.
            printerId = gridPosition.Area;
            this.orientation = orientation;
            CellHeight = maxSizes.Height;
            if (maxSizes.Width == 0)
            {
                AutoLength = true;
                CellWidth = maxSizes.Height * 10;
            }

            CellWidth = maxSizes.Width == 0 ? maxSizes.Height * 10 : maxSizes.Width;

            // For vertical orientations only the local Size copy is changed: its height takes the
            // passed width and its width takes CellHeight. This makes the sizes given to editors
            // follow the rotated barcode.
            if (orientation == Orientation.VerticalMirrored || orientation == Orientation.Vertical)
            {
                maxSizes.Height = maxSizes.Width;
                maxSizes.Width = CellHeight;
            }

            this.componentSettings = componentSettings;
            this.mediaHeight = mediaHeight;
            gridPosRow = gridPosition.Row;
            gridPosColumn = gridPosition.Col;
            // Every type view model gets the same size, converted as dots divided by
            // DotsPerMillimeter, e.g. 400 dots at 8 dots/mm gives 50 mm. Validate is then called
            // so its state reflects that size.
            barcodeMenuItems.Values.ForEach(x =>
            {
                x.SetInitialSize((decimal)maxSizes.Width / resolution.DotsPerMillimeter,
                    (decimal)maxSizes.Height / resolution.DotsPerMillimeter);
                x.Validate();
            });

            // Runs after seeding so that loaded settings override the defaults just set.
            SetInitialBarcode(currentSettings, maxSizes);
        }

        public int RotationAngle => OrientationHelper.OrientationToRotateAngle(orientation);

        /// <summary>
        /// The branch is chosen by the settings interface. The editor is found where BarcodeId
        /// equals the CodeType cast to int, and First throws if none matches. Values are copied in
        /// millimetres, then the item is selected, which runs SetSelectedBarcode. Settings matching
        /// no branch, including null, leave nothing selected.
        /// </summary>
        private void SetInitialBarcode(IBarcodeSettings barcodeSettings, Size maxSizes)
        {
            if (barcodeSettings is IBarcode1DSettings barcode1DSettings)
            {
                canDisableChecksumRendering = true;
                var barcodeEditor = BarcodeMenuItems.First(i => i.Key.BarcodeId == (int)barcode1DSettings.CodeType).Value as IBarcode1DEditorViewModel;

                barcodeEditor.WidthMm = (decimal)barcodeSettings.BarcodeWidth / resolution.DotsPerMillimeter;
                barcodeEditor.HeightMm = (decimal)barcodeSettings.BarcodeHeight / resolution.DotsPerMillimeter;
                barcodeEditor.ShowChecksum = barcode1DSettings.ShowChecksum;
                barcodeEditor.ShowText = barcode1DSettings.ShowText;
                barcodeEditor.InvertColors = barcodeSettings.InvertColors ?? false;
                barcodeEditor.AutoSize = barcodeSettings.AutoSize;
                barcodeEditor.RenderChecksum = !barcode1DSettings.DoNotRenderChecksum;

                // Selecting after RenderChecksum is copied lets SetSelectedBarcode see
                // canDisableChecksumRendering as true. It then forces the checksum on only if the
                // item disallows disabling.
                SelectedBarcodeItem = BarcodeMenuItems.First(i => i.Key.BarcodeId == (int)barcode1DSettings.CodeType).Key;
                // The remaining sizing applies only to image-based 1D editors; other 1D editors
                // keep the sizes from settings.
                if (!(barcodeEditor is IBarcode1DImageEditorViewModel barcode1DImageEditorViewModel))
                {
                    return;
                }

                var moduleSize = barcode1DSettings.ModuleSize;
                if (barcodeSettings.AutoSize)
                {
                    barcodeEditor.WidthMm = (decimal)maxSizes.Width / resolution.DotsPerMillimeter;
                    barcodeEditor.HeightMm = (decimal)maxSizes.Height / resolution.DotsPerMillimeter;
                }

                // This width overrides both earlier assignments whatever AutoSize is. With
                // AutoLength it uses the calculated default width; otherwise it uses the cell,
                // e.g. CellWidth 800 at 8 dots/mm gives 100 mm. Height keeps the AutoSize or
                // settings value.
                barcodeEditor.WidthMm = autoLength
                    ? (decimal)barcodeSizeCalculatorFacade.CalculateDefaultWidth(barcode1DSettings) / resolution.DotsPerMillimeter
                    : (decimal)CellWidth / resolution.DotsPerMillimeter;
                // ModuleSize is read before the width changes and written last.
                barcode1DImageEditorViewModel.ModuleSize = moduleSize;
            }
            else if (barcodeSettings is IQrCodeSettings qrCodeSettings)
            {
                canDisableChecksumRendering = true;
                var barcodeQrEditorViewModel = BarcodeMenuItems.First(i => i.Key.BarcodeId == (int)qrCodeSettings.CodeType).Value as IBarcodeQrEditorViewModel;
                barcodeQrEditorViewModel.WidthMm = (decimal)barcodeSettings.BarcodeWidth / resolution.DotsPerMillimeter;
                barcodeQrEditorViewModel.HeightMm = (decimal)barcodeSettings.BarcodeHeight / resolution.DotsPerMillimeter;

                barcodeQrEditorViewModel.DisableEci = qrCodeSettings.DisableEci;
                barcodeQrEditorViewModel.UseUtf8 = qrCodeSettings.UseUtf8;
                barcodeQrEditorViewModel.ErrorCorrectionLevel = qrCodeSettings.ErrorCorrectionLevel;
                barcodeQrEditorViewModel.InvertColors = barcodeSettings.InvertColors ?? false;
                barcodeQrEditorViewModel.AutoSize = barcodeSettings.AutoSize;

                SelectedBarcodeItem = BarcodeMenuItems.First(i => i.Key.BarcodeId == (int)qrCodeSettings.CodeType).Key;
                // With AutoSize the QR editor takes the full cell size, possibly swapped for
                // vertical orientation, overriding the stored barcode size.
                if (barcodeSettings.AutoSize)
                {
                    barcodeQrEditorViewModel.WidthMm = (decimal)maxSizes.Width / resolution.DotsPerMillimeter;
                    barcodeQrEditorViewModel.HeightMm = (decimal)maxSizes.Height / resolution.DotsPerMillimeter;
                }
            }
            else if (barcodeSettings is IPdf417Settings pdf417Settings)
            {
                canDisableChecksumRendering = true;
                var barcodePdf417EditorViewModel = BarcodeMenuItems.First(i => i.Key.BarcodeId == (int)pdf417Settings.CodeType).Value as IBarcodePdf417EditorViewModel;
                barcodePdf417EditorViewModel.WidthMm = (decimal)barcodeSettings.BarcodeWidth / resolution.DotsPerMillimeter;
                barcodePdf417EditorViewModel.HeightMm = (decimal)barcodeSettings.BarcodeHeight / resolution.DotsPerMillimeter;

                // The PDF417 DotSize setting is held by the editor as NarrowElement.
                barcodePdf417EditorViewModel.NarrowElement = pdf417Settings.DotSize;
                barcodePdf417EditorViewModel.ErrorCorrectionLevel = pdf417Settings.ErrorCorrectionLevel;
                barcodePdf417EditorViewModel.DisableEci = pdf417Settings.DisableEci;
                barcodePdf417EditorViewModel.UseUtf8 = pdf417Settings.UseUtf8;
                barcodePdf417EditorViewModel.InvertColors = barcodeSettings.InvertColors ?? false;
                barcodePdf417EditorViewModel.AutoSize = barcodeSettings.AutoSize;

                SelectedBarcodeItem = BarcodeMenuItems.First(i => i.Key.BarcodeId == (int)pdf417Settings.CodeType).Key;
                if (barcodeSettings.AutoSize)
                {
                    barcodePdf417EditorViewModel.WidthMm = (decimal)maxSizes.Width / resolution.DotsPerMillimeter;
                    barcodePdf417EditorViewModel.HeightMm = (decimal)maxSizes.Height / resolution.DotsPerMillimeter;
                }
            }
            else if (barcodeSettings is IDataMatrixSettings dataMatrixSettings)
            {
                canDisableChecksumRendering = true;
                var dataMatrix = BarcodeMenuItems.First(i => i.Key.BarcodeId == (int)dataMatrixSettings.CodeType).Value as IBarcodeDataMatrixEditorViewModel;
                dataMatrix.WidthMm = (decimal)barcodeSettings.BarcodeWidth / resolution.DotsPerMillimeter;
                dataMatrix.HeightMm = (decimal)barcodeSettings.BarcodeHeight / resolution.DotsPerMillimeter;
                dataMatrix.SelectedDotSize = dataMatrixSettings.DotSize;
                dataMatrix.InvertColors = barcodeSettings.InvertColors ?? false;
                dataMatrix.AutoSize = barcodeSettings.AutoSize;

                SelectedBarcodeItem = BarcodeMenuItems.First(i => i.Key.BarcodeId == (int)dataMatrixSettings.CodeType).Key;
                // With AutoSize the Data Matrix editor also takes the full cell size instead of
                // the stored size.
                if (barcodeSettings.AutoSize)
                {
                    dataMatrix.WidthMm = (decimal)maxSizes.Width / resolution.DotsPerMillimeter;
                    dataMatrix.HeightMm = (decimal)maxSizes.Height / resolution.DotsPerMillimeter;
                }
            }
        }
    }
}

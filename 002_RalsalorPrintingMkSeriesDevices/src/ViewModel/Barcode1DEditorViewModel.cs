/*
 * Edits the settings of one-dimensional barcodes. It passes a fixed list of supported symbologies
 * and a minimum size to the shared base class. It keeps two display flags. When the user confirms,
 * it packs the current size, the chosen type and the flags into a description. That description
 * goes to the component settings service, which turns the addressed grid cell into a 1D barcode.
 */
namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    using System.Collections.Generic;

    using Ralsalor.Printing.MkSeriesDevices.Navigator;
    using Ralsalor.Printing.MkSeriesDevices.Services;

    using BarcodeType = Ralsalor.Core.MarkerComponents.BarcodeType;

    /// <summary>
    /// View model corresponding to 1D barcode editor
    /// </summary>
    public class Barcode1DEditorViewModel : BarcodeEditorViewModelBase, IBarcode1DEditorViewModel
    {
        /// <summary>
        /// The base constructor receives this list, and `new` hides the base member of the same
        /// name. Each entry pairs the enum's integer value with its ToString name. That name also
        /// serves as the data template name; the edit variant appends "Edit". The dialog finds an
        /// entry by comparing BarcodeName with a stored code type's ToString, so the names must
        /// stay the enum names.
        /// </summary>
        private static readonly new IList<BarcodeItemViewModel> SupportedBarcodeTypes = new List<BarcodeItemViewModel>
                                                                                        {
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Code128, BarcodeType.Code128.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Code128B, BarcodeType.Code128B.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Code39, BarcodeType.Code39.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Code39Ext, BarcodeType.Code39Ext.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Ean128, BarcodeType.Ean128.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Ean13, BarcodeType.Ean13.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Ean8, BarcodeType.Ean8.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.ItfCode, BarcodeType.ItfCode.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Code93, BarcodeType.Code93.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Telepen, BarcodeType.Telepen.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Plessey, BarcodeType.Plessey.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.PlesseyExt, BarcodeType.PlesseyExt.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.UpcA, BarcodeType.UpcA.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.UpcE, BarcodeType.UpcE.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Usps11, BarcodeType.Usps11.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Code141200, BarcodeType.Code141200.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Code143600, BarcodeType.Code143600.ToString()),
                                                                                            new BarcodeItemViewModel((int)BarcodeType.Code14180, BarcodeType.Code14180.ToString()),
                                                                                        };
        
        /// <summary>
        /// Both minimums go only to the base constructor, in the same 1/12 mm units as the
        /// converted width and height below.
        /// </summary>
        private const int MinimumWidth = 10;  /* Min width of barcode in 1/12 mm*/
        private const int MinimumHeight = 4; /*Min height for barcode in 1/12 mm*/
        private bool _showChecksum;
        /// <summary>
        /// Text defaults to shown, so a fresh editor displays it unless restored settings turn it
        /// off.
        /// </summary>
        private bool _showText = true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="componentSettingsService">Component settings service</param>
        /// <param name="barcodeRenderers">Barcode renderer service</param>
        /// <param name="imageConverter">A converter enabling casting BitmapSource into Bitmap</param>
        public Barcode1DEditorViewModel(IMarkerComponentSettingsService componentSettingsService,
            IBarcodeRenderer[] barcodeRenderers, IImageConverter imageConverter)
            : base(componentSettingsService, barcodeRenderers, MinimumWidth, MinimumHeight, SupportedBarcodeTypes, imageConverter)
        {
        }

        /// <inheritdoc/>
        public override void ConfirmBarcode(IList<Core.MarkerComponents.IComponentSettings> componentSettings, decimal mediaHeight,
            int rowIndex, int colIndex, int area, int barcodeId)
        {
            // The mm sizes are scaled by MmTo12 and cast to int, which truncates. If MmTo12 is 12,
            // then 25.45 mm gives 305.4, which becomes 305. The barcodeId is cast to BarcodeType
            // without a check; the dialog supplies it from the selected item's BarcodeId, which
            // this class's list sets.
            var barcodeDescription = new Barcode1DDescription(
                (int)(WidthMm * UnitConverterMm12.MmTo12),
                (int)(HeightMm * UnitConverterMm12.MmTo12),
                (BarcodeType)barcodeId,
                ShowChecksum,
                ShowText);
            // The settings list, media height, grid position and area pass through unchanged, and
            // the service performs the cell change.
            ComponentSettingsService.ChangeCellToBarcode1D(componentSettings, mediaHeight, rowIndex, colIndex, area, barcodeDescription);
        }

        /// <summary>
        /// Flag to show barcode checksum in barcode
        /// </summary>
        public bool ShowChecksum
        {
            get
            {
                return _showChecksum;
            }
            set
            {
                // Returning early on an equal value stops PropertyChanged from firing when a
                // binding writes back the same flag.
                if (value == _showChecksum)
                {
                    return;
                }
                _showChecksum = value;
                // The lambda form derives the notified name from the property itself, so a rename
                // keeps the notification in step.
                RaisePropertyChanged(() => ShowChecksum);
            }
        }

        /// <summary>
        /// Flags whether to show barcode text under barcode
        /// </summary>
        public bool ShowText
        {
            get
            {
                return _showText;
            }
            set
            {
                // Uses the same guard as ShowChecksum: an unchanged value raises no notification.
                if (value == _showText)
                {
                    return;
                }
                // The dialog sets this from stored 1D settings before it selects the item, so the
                // restored value is in place when the editor appears.
                _showText = value;
                RaisePropertyChanged(() => ShowText);
            }
        }
    }
}

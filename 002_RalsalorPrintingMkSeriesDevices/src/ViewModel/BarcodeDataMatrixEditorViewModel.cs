/*
 * Edits a Data Matrix barcode cell. Sizes entered in millimetres become dot counts through the
 * base class and are checked against Data Matrix module minimums for the chosen dot size. A
 * preview is rendered only when every check passes. The size and dot-size setters all lead to
 * RenderPreviewImage, which validates first and keeps the previous image when validation fails.
 * SetInitialSize must run before editing so the maximums exist, and it can latch a flag that makes
 * later validation fail for this instance. ConfirmBarcode writes the final width, height and dot
 * size into the cell settings.
 */
namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    using System;
    using System.Collections.Generic;
    using Ralsalor.Core.Factories;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Printing.MkSeriesDevices.Navigator;
    using Ralsalor.Printing.MkSeriesDevices.Properties;
    using Ralsalor.Printing.MkSeriesDevices.Services;

    public class BarcodeDataMatrixEditorViewModel : BarcodeEditorViewModelBase, IBarcodeDataMatrixEditorViewModel
    {
        /// <summary>
        /// Module counts used by the size check: a square symbol needs at least 12 modules per
        /// side, and a rectangular one needs at least 20 wide by 10 high.
        /// </summary>
        private const int MinimumSquareModules = 12;
        private const int MinimumRectWidthModules = 20;
        private const int MinimumRectHeightModules = 10;
        /// <summary>
        /// Set only in SetInitialSize and never cleared. Once it is true, every
        /// ValidateDataMatrixSize call fails with the not-allowed message.
        /// </summary>
        private bool _cellToSmall;

        private const int DefaultDotSize = 4;
        
        private readonly IMarkerSettingsFactory _markerSettingsFactory;

        /// <summary>
        /// Minimum width and height in millimetres, checked by the base Validate.
        /// </summary>
        private const int MinimumWidth = 2;
        private const int MinimumHeight = 2;
        private int _selectedDotSize = DefaultDotSize;

        /// <summary>
        /// Only Data Matrix is offered, so the base BarcodeTypes list has one entry.
        /// </summary>
        private static readonly IList<BarcodeItemViewModel> SupportedBarcodeTypes = new List<BarcodeItemViewModel>
        {
            new BarcodeItemViewModel(BarcodeType.DATAMATRIX, BarcodeType.DATAMATRIX.ToString())
        };

        public BarcodeDataMatrixEditorViewModel(
            IMarkerComponentSettingsService componentSettingsService, 
            IBarcodeRenderer[] barcodeRenderers,
            IImageConverter imageConverter, 
            IMarkerSettingsFactory markerSettingsFactory)
            : base(componentSettingsService, barcodeRenderers, MinimumWidth,  MinimumHeight, SupportedBarcodeTypes, imageConverter)
        {
            _markerSettingsFactory = markerSettingsFactory;
        }

        /// <summary>
        /// Converts the maximum millimetre sizes to dots at 12 per mm. When no width limit is given
        /// (0), the height bound becomes ten times the other value. A failed check here latches
        /// _cellToSmall. The base then sets the maximums and current sizes. Because the
        /// WidthMm/HeightMm overrides render after each assignment, previews are drawn there as
        /// well. The final call renders once more with all values in place.
        /// </summary>
        public override void SetInitialSize(decimal maxWidthMm, decimal maxHeightMm)
        {
            var maxWidth = (int)(maxHeightMm * MinimumSquareModules);
            var maxHeight = (int)(maxWidthMm * MinimumSquareModules);

            if (maxWidthMm == 0)
                maxHeight = maxWidth * MinimumRectHeightModules;

            if (!ValidateDataMatrixSize(MinimumWidth, maxHeight, maxWidth))
                _cellToSmall = true;
            
            base.SetInitialSize(maxWidthMm, maxHeightMm);

            RenderPreviewImage();
        }
        
        /// <summary>
        /// Stores the current width and height in dots, plus the chosen dot size, as the cell's
        /// Data Matrix description.
        /// </summary>
        public override void ConfirmBarcode(IList<IComponentSettings> componentSettings, decimal mediaHeight, int rowIndex, int colIndex, int area,
            int barcodeId)
        {
            ComponentSettingsService.ChangeCellToDataMatrix(componentSettings, mediaHeight, rowIndex, colIndex, area, 
                new DataMatrixDescription(Width, Height, SelectedDotSize));
        }

        /// <summary>
        /// Unlike the base setter, this renders a preview after every assignment, including an
        /// unchanged value. The render runs validation again.
        /// </summary>
        public override decimal WidthMm
        {
            get { return base.WidthMm; }
            set
            {
                base.WidthMm = value;
                RenderPreviewImage();
            }
        }

        /// <summary>
        /// Same as WidthMm: re-renders after every assignment.
        /// </summary>
        public override decimal HeightMm
        {
            get { return base.HeightMm; }
            set
            {
                base.HeightMm = value;
                RenderPreviewImage();
            }
        }


        /// <summary>
        /// Builds a new dictionary on each read, mapping a dot size to its label. Each label is the
        /// size divided by 12 dots per mm: for example, 3 dots is 0,25 mm and 12 dots is 1 mm.
        /// </summary>
        public static Dictionary<int, string> DotSizeDictionary
        {
            get
            {
                return new Dictionary<int, string>()
                {
                    {2, "0,16mm"},
                    {3, "0,25mm"},
                    {4, "0,33mm"},
                    {5, "0,42mm"},
                    {6, "0,5mm"},
                    {7, "0,58mm"},
                    {8, "0,67mm"},
                    {9, "0,75mm"},
                    {10, "0,83mm"},
                    {11, "0,92mm"},
                    {12, "1 mm"}
                };
            }
        }

        /// <summary>
        /// Divides the dot counts by the dot size to get module counts, then accepts a square of at
        /// least 12×12 modules or a rectangle of at least 20×10. Example with dot size 4: 96×48
        /// dots gives 24×12 modules and passes; 72×44 dots gives 18×11 modules and fails the
        /// rectangle-width rule.
        /// </summary>
        private bool ValidateDataMatrixSize(int selectedDotSize, int width, int height)
        {
            // Converts module counts to millimetres for the message as modules × dot size / 12.
            // With dot size 4 it reports 4.0, 6.7 and 3.3.
            decimal zoom = (decimal)selectedDotSize/ (decimal)MinimumSquareModules;

            //The size when print start at origin 0,0;
            int horisontalSize = width/selectedDotSize;
            // Integer division drops partial modules: 50 dots at dot size 4 gives 12 modules.
            int verticalSize = height/selectedDotSize;

            string errorMessage = string.Format(Resources.BarcodeErrorDataMatrixTooSmall, 
                Math.Round(MinimumSquareModules * zoom, 1), 
                Math.Round(MinimumRectWidthModules * zoom, 1),
                Math.Round(MinimumRectHeightModules * zoom, 1));
            // The latched flag is checked before any size rule, so its message wins.
            if (_cellToSmall)
            {
                ErrorMessage = Resources.BarcodeErrorCodeNotAllowed;
                return false;
            }

            // Below 10 modules high, neither shape fits.
            if (verticalSize < MinimumRectHeightModules)
            {
                ErrorMessage = errorMessage;
                return false;
            }
            // At 10 or 11 modules high only a rectangle fits, and it needs 20 modules of width.
            if (verticalSize < MinimumSquareModules && horisontalSize < MinimumRectWidthModules)
            {
                ErrorMessage = errorMessage;
                return false;
            }
            // At 12 or more modules high a square is assumed, so the width also needs 12 modules.
            if (verticalSize >= MinimumSquareModules && horisontalSize < MinimumSquareModules)
            {
                ErrorMessage = errorMessage;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the message, runs the Data Matrix module checks with the current dot size, and
        /// only then runs the base millimetre range checks, so a module error takes precedence.
        /// </summary>
        public override bool Validate()
        {
            ErrorMessage = null;

            if (!ValidateDataMatrixSize(SelectedDotSize, Width, Height))
                return false;

            return base.Validate();
        }

        public override IBarcodeSettings CreatePreviewSettings()
        {
            return _markerSettingsFactory.CreateDataMatrixSettingsFor(Guid.Empty, Width, Height, SelectedDotSize);    
        }

        /// <summary>
        /// Shared by all setters. When validation fails nothing is drawn, the previous Image stays,
        /// and ErrorMessage explains why.
        /// </summary>
        private void RenderPreviewImage()
        {
            if (!Validate())
                return;

            IBarcodeSettings barcodeSettings = CreatePreviewSettings();
            GeneratePreviewImage(barcodeSettings);
        }


        /// <summary>
        /// Dot size in dots per module (default 4). Changing it revalidates and redraws, because
        /// the module counts depend on it.
        /// </summary>
        public int SelectedDotSize
        {
            get { return _selectedDotSize; }
            set
            {
                if (value == _selectedDotSize)
                    return;

                _selectedDotSize = value;
                RaisePropertyChanged(() => SelectedDotSize);

                RenderPreviewImage();
            }
        }
    }
}

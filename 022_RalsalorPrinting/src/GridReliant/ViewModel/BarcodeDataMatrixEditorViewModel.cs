/*
 * Edits a Data Matrix or square-code cell and shows a live preview, where the symbol is built from
 * dots of a selectable pixel size. Changes to size, dot size, type and colours all run
 * OnCodeChanged, which validates and then asks the marker settings factory for preview settings.
 * Validation first checks that the cell, counted in whole dots, can hold the smallest allowed
 * square or rectangular symbol, and then applies the base millimetre bounds. SetInitialSize also
 * tests the largest possible cell with the smallest dot size, and if even that fails it flags the
 * cell as too small.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Services;
using Ralsalor.Core.Factories;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Properties;
using Ralsalor.Printing.GridReliant.Services;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ralsalor.Printing.GridReliant.ViewModel {
	public class BarcodeDataMatrixEditorViewModel : BarcodeImageEditorViewModelBase, IBarcodeDataMatrixEditorViewModel {
		/// <summary>
		/// Symbol limits in dots: a square symbol needs at least 12 by 12, and a rectangular one at
		/// least 20 wide by 10 high.
		/// </summary>
		private const int MinimumSquareModules = 12;
		private const int MinimumRectWidthModules = 20;
		private const int MinimumRectHeightModules = 10;
		/// <summary>
		/// Set by SetInitialSize when the whole cell cannot hold a symbol even at the smallest dot
		/// size. Nothing in this class resets it, so every later fit check then fails with the
		/// not-allowed message.
		/// </summary>
		private bool _cellTooSmall = false;
		private const int MinimumWidthMm = 4;
		private readonly IMarkerSettingsFactory _markerSettingsFactory;
		private int _selectedBarcodeId;
		private int _selectedDotSize = 4;
		private const int MinimumSizeInPixelsForVerticalBarcode = 2;
		private const int MinimumSizeInPixelsForBuildLastModules = 2;

		private static readonly IList<BarcodeItemViewModel> _barcodes = new List<BarcodeItemViewModel> {
			new BarcodeItemViewModel(BarcodeType.DataMatrix, false),
			new BarcodeItemViewModel(BarcodeType.Square, false)
		};

		private static readonly IDictionary<BarcodeType, string> _barcodeDescriptions = new Dictionary<BarcodeType, string> {
			{ BarcodeType.DataMatrix, string.Empty },
			{ BarcodeType.Square, "[SQ]" }
		};

		public BarcodeDataMatrixEditorViewModel(
			IMarkerComponentSettingsService componentSettingsService,
			IBarcodeRenderer[] barcodeRenderers,
			IImageConverter imageConverter,
			IMarkerSettingsFactory markerSettingsFactory,
			IGraphicsFactory<Bitmap> graphicsFactory)
			: base(componentSettingsService, barcodeRenderers, _barcodes, imageConverter, graphicsFactory) {
			_markerSettingsFactory = markerSettingsFactory;
			// Millimetre minima for the base checks in Validate, which run only after the
			// dot-based fit check has passed.
			MinWidthMm = 2;
			MinHeightMm = 2;
			_selectedBarcodeId = (int)BarcodeType.DataMatrix;
		}

		protected override string DefaultContent => _barcodeDescriptions.ContainsKey((BarcodeType)SelectedBarcodeId)
			? _barcodeDescriptions[(BarcodeType)SelectedBarcodeId] : string.Empty;


		public override void SetInitialSize(decimal maxWidthMm, decimal maxHeightMm) {
			// Converts the maximum cell to pixels. A zero width means no width limit was given, so
			// ten times the height is used, matching the maximum width the base derives in that
			// case; for example, 5 mm gives 60 pixels high and 600 wide.
			var horizontalHeightPixels = (int)(maxHeightMm * 12);
			var horizontalWidthPixels = (int)(maxWidthMm * 12);

			if (maxWidthMm == Decimal.Zero)
				horizontalWidthPixels = horizontalHeightPixels * 10;

			// Tests with the smallest dot size, the most lenient case; if even that fails, the
			// cell is marked too small.
			if (!FitsBarcodeInMarker(MinimumSizeInPixelsForVerticalBarcode, horizontalWidthPixels, horizontalHeightPixels)) {
				_cellTooSmall = true;
			}

			base.SetInitialSize(maxWidthMm, maxHeightMm);

			OnCodeChanged();
		}

		public override void ConfirmBarcode(IList<Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings> componentSettings, decimal mediaHeight,
			int rowIndex, int colIndex, int area, int barcodeId) {
			// Width and Height are already in pixels here, and the barcode type is set through the
			// initializer rather than the constructor.
			var barcodeDescription = new DataMatrixDescription(
				Width,
				Height,
				SelectedDotSize,
				InvertColors,
				AutoSize) {
				CodeType = (BarcodeType)barcodeId,
			};

			ComponentSettingsService.ChangeCellToDataMatrix(componentSettings, mediaHeight, rowIndex, colIndex, area, barcodeDescription);
		}

		/// <summary>
		/// Only the setter is overridden. The base setter notifies and validates through
		/// OnSizeChanged when the value changes, and OnCodeChanged then runs on every assignment,
		/// even of an unchanged value.
		/// </summary>
		public override decimal WidthMm {
			set {
				base.WidthMm = value;
				OnCodeChanged();
			}
		}

		public override decimal HeightMm {
			set {
				base.HeightMm = value;
				OnCodeChanged();
			}
		}

		/// <summary>
		/// A new dictionary is built on each read. Its keys are the selectable dot sizes in pixels,
		/// from 2 to 12, each paired with a display label.
		/// </summary>
		public static Dictionary<int, string> DotSizeDictionary => new Dictionary<int, string> {
			{ MinimumSizeInPixelsForBuildLastModules, "2 (200 µm)" },
			{ 3, "3 (300 µm)" },
			{ 4, "4 (400 µm)" },
			{ 5, "5 (500 µm)" },
			{ 6, "6 (600 µm)" },
			{ 7, "7 (700 µm)" },
			{ 8, "8 (800 µm)" },
			{ 9, "9 (900 µm)" },
			{ 10, "10 (1000 µm)" },
			{ 11, "11 (1100 µm)" },
			{ 12, "12 (1200 µm)" },
		};

		/// <summary>
		/// Counts how many whole dots fit across and down the cell and tests those counts against
		/// the symbol limits. On failure it sets a formatted message giving the required sizes in
		/// millimetres. With 4-pixel dots, 120 by 44 pixels gives 30 by 11 dots and passes as a
		/// rectangle; 60 by 44 gives 15 by 11 and fails, being too short for a square and too
		/// narrow for a rectangle. The message then cites about 4, 6.7 and 3.3 mm.
		/// </summary>
		private bool FitsBarcodeInMarker(int dotSize, int labelWidthPixels, int labelHeightPixels) {
			var dotSizeMm = (decimal)dotSize / new decimal(12);
			var horizontalModules = (labelWidthPixels) / dotSize;
			var verticalModules = (labelHeightPixels) / dotSize;
			var widthNeededErrorMessage = string.Format(Resources.BarcodeErrorDataMatrixTooSmall, Math.Round((MinimumSquareModules * dotSizeMm), 1),
				Math.Round((MinimumRectWidthModules * dotSizeMm), 1), Math.Round((MinimumRectHeightModules * dotSizeMm), 1));
			if (_cellTooSmall) {
				ErrorMessage = Resources.BarcodeErrorCodeNotAllowed;
				return false;
			}
			else {
				// Height in dots must reach MinimumRectHeightModules; e.g. 4-pixel dots need
				// at least 40 pixels, about 3.3 mm.
				if (verticalModules < MinimumRectHeightModules) {
					ErrorMessage = widthNeededErrorMessage;
					return false;
				}
				if (verticalModules < MinimumSquareModules && horizontalModules < MinimumRectWidthModules) {
					ErrorMessage = widthNeededErrorMessage;
					return false;
				}
				// A cell tall enough for a square must also be at least 12 dots wide; for example,
				// 14 dots high by 11 wide fails here.
				if (verticalModules >= MinimumSquareModules && horizontalModules < MinimumSquareModules) {
					ErrorMessage = widthNeededErrorMessage;
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// The dot fit check comes first, so its specific message takes precedence over the base
		/// millimetre messages; base.Validate clears ErrorMessage again before running its own
		/// checks.
		/// </summary>
		public override bool Validate() {
			ErrorMessage = null;
			if (!FitsBarcodeInMarker(SelectedDotSize, Width, Height)) {
				return false;
			}
			return base.Validate();
		}

		public override Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings CreatePreviewSettings()
		{
			return _markerSettingsFactory.CreateDataMatrixSettingsFor(Guid.Empty, Width, Height, SelectedDotSize, InvertColors, AutoSize, (BarcodeType) SelectedBarcodeId);
		}

		/// <summary>
		/// Only a valid cell reaches preview generation; on failure, ErrorMessage explains why and
		/// the preview is left as it was.
		/// </summary>
		private void OnCodeChanged() {
			if (!Validate()) {
				return;
			}

			var settings = CreatePreviewSettings();
			GeneratePreviewImage(settings);
		}

		/// <summary>
		/// Starts at 4. Equal values are ignored, and any new value raises a notification and
		/// regenerates the preview.
		/// </summary>
		public int SelectedDotSize {
			get { return _selectedDotSize; }
			set {
				if (value == _selectedDotSize) {
					return;
				}

				_selectedDotSize = value;
				RaisePropertyChanged(nameof(SelectedDotSize));
				OnCodeChanged();
			}
		}

		protected override void OnColorInversion()
		{
			OnCodeChanged();
		}

		public override int SelectedBarcodeId {
			set { _selectedBarcodeId = value; OnCodeChanged(); }
			get => _selectedBarcodeId;
		}
	}
}

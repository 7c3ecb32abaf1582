/*
 * Edits a one-dimensional barcode cell and shows a live preview image. Every setting that affects
 * the picture (type, checksum and text flags, module size, colour inversion and size) goes through
 * OnCodeChanged. That method validates first and, only on success, builds preview settings through
 * the marker settings factory and passes them, with the pixel width, to GeneratePreviewImage in
 * the base. When validation fails, the preview is not regenerated and ErrorMessage explains why.
 * ConfirmBarcode then writes the same values, including the current module size, into the cell
 * through the component settings service.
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
	public class Barcode1DImageEditorViewModel : BarcodeImageEditorViewModelBase, IBarcode1DImageEditorViewModel {
		private bool _showChecksum;
		private bool _renderChecksum;
		private bool _showText = true;
		private bool _canDisableChecksumRendering;

		/// <summary>
		/// Barcode types offered in this editor. Because the list is static, every instance shares
		/// it and hands it to the base class.
		/// </summary>
		private static readonly IList<BarcodeItemViewModel> _barcodes = new List<BarcodeItemViewModel> {
			new BarcodeItemViewModel(BarcodeType.Ean13, false),
			new BarcodeItemViewModel(BarcodeType.CodeUpca, false),
			new BarcodeItemViewModel(BarcodeType.CodeUpce, false),
			new BarcodeItemViewModel(BarcodeType.ISBN10, false),
			new BarcodeItemViewModel(BarcodeType.ISBN13, false),
			new BarcodeItemViewModel(BarcodeType.Codebar, true),
			new BarcodeItemViewModel(BarcodeType.Code39, true),
			new BarcodeItemViewModel(BarcodeType.Code39Extended, false),
			new BarcodeItemViewModel(BarcodeType.Code128, false),
			new BarcodeItemViewModel(BarcodeType.Code128A, false),
			new BarcodeItemViewModel(BarcodeType.Code128B, false),
			new BarcodeItemViewModel(BarcodeType.Code128C, false),
			new BarcodeItemViewModel(BarcodeType.Code93, false),
			new BarcodeItemViewModel(BarcodeType.Code93Extended, false),
			new BarcodeItemViewModel(BarcodeType.CodeMsi, false),
			new BarcodeItemViewModel(BarcodeType.Plessey, false)
		};

		private const int MinimumWidthMm = 10;
		private const int MinimumHeightMm = 4;
		private readonly IMarkerSettingsFactory _markerSettingsFactory;
		private int _selectedBarcodeId;
		private int _moduleSize;
		
		public Barcode1DImageEditorViewModel(
			IMarkerComponentSettingsService componentSettingsService,
			IBarcodeRenderer[] barcodeRenderers,
			IImageConverter imageConverter, 
			IMarkerSettingsFactory markerSettingsFactory,
			IGraphicsFactory<Bitmap> graphicsFactory) 
			: base(componentSettingsService, barcodeRenderers, _barcodes, imageConverter, graphicsFactory) {
			_markerSettingsFactory = markerSettingsFactory;
			// Module size starts at 1, so a preview built before the user changes it already has a
			// non-zero module size.
			_moduleSize = 1;
			MinWidthMm = MinimumWidthMm;
			MinHeightMm = MinimumHeightMm;
		}

		public override void ConfirmBarcode(IList<Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings> componentSettings, decimal mediaHeight,
			int rowIndex, int colIndex, int area, int barcodeId) {
			// Uses the same conversion as the preview: millimetres times 12, truncated to int, so
			// 25.3 mm gives 303.
			var barcodeDescription = new Barcode1DDescription(
				(int)(WidthMm * 12),
				(int)(HeightMm * 12),
				(BarcodeType)barcodeId,
				ShowChecksum,
				ShowText,
				RenderChecksum,
				_moduleSize,
				InvertColors,
				AutoSize);

			ComponentSettingsService.ChangeCellToBarcode1D(componentSettings, mediaHeight, rowIndex, colIndex, area, barcodeDescription);
		}

		/// <summary>
		/// Returns the text stored in _barcodeDescriptions for the selected type, or an empty
		/// string for any type without an entry.
		/// </summary>
		protected override string DefaultContent => _barcodeDescriptions.ContainsKey((BarcodeType)SelectedBarcodeId)
			? _barcodeDescriptions[(BarcodeType)SelectedBarcodeId] : string.Empty;

		/// <summary>
		/// The setter has no equality check and raises no change notification, so every assignment,
		/// even of the same id, regenerates the preview.
		/// </summary>
		public override int SelectedBarcodeId {
			set { _selectedBarcodeId = value; OnCodeChanged(); }
			get => _selectedBarcodeId;
		}

		protected override void OnColorInversion()
		{
			OnCodeChanged();
		}

		/// <summary>
		/// Replaces the base behaviour, which only validates, so a size change also refreshes the
		/// preview; OnCodeChanged still validates first.
		/// </summary>
		protected override void OnSizeChanged() {
			OnCodeChanged();
		}

		public int ModuleSize {
			set {
				SetProperty(ref _moduleSize, value, OnCodeChanged);
			}
			get => _moduleSize;
		}

		public override Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings CreatePreviewSettings()
		{
			// Guid.Empty is used as the id of these preview-only settings. Width is passed as 0
			// while height is the pixel height, and the checksum flag is inverted because the
			// builder takes a do-not-render option.
			return _markerSettingsFactory.NewBarcode1DSettingsBuilder()
				.WithId(Guid.Empty)
				.WithCodeType((BarcodeType)SelectedBarcodeId)
				.WithShowChecksum(ShowChecksum)
				.WithShowText(ShowText)
				.WithBarcodeWidth(0)
				.WithBarcodeHeight(Height)
				.WithDoNotRenderChecksum(!RenderChecksum)
				.WithModuleSize(ModuleSize)
				.WithInvertColors(InvertColors)
				.WithAutoSize(AutoSize)
				.Build();
		}

		/// <summary>
		/// The base sets the maxima and then the sizes, and each changed size already triggers a
		/// preview through OnSizeChanged. This extra call covers the case where the sizes equal
		/// their old values and the setters return early.
		/// </summary>
		public override void SetInitialSize(decimal maxWidthMm, decimal maxHeightMm) {
			base.SetInitialSize(maxWidthMm, maxHeightMm);
			OnCodeChanged();
		}

		public bool ShowChecksum {
			get => _showChecksum;
			set { SetProperty(ref _showChecksum, value, OnCodeChanged); }
		}

		public bool RenderChecksum {
			get => _renderChecksum;
			set { SetProperty(ref _renderChecksum, value, OnCodeChanged); }
		}

		public bool ShowText {
			get => _showText;
			set { SetProperty(ref _showText, value, OnCodeChanged); }
		}

		public bool CanDisableChecksumRendering { get => _canDisableChecksumRendering; set => SetProperty(ref _canDisableChecksumRendering, value); }

		/// <summary>
		/// Shared refresh path: validation sets or clears ErrorMessage, and only a valid state
		/// reaches preview generation.
		/// </summary>
		private void OnCodeChanged() {
			if (!Validate()) {
				return;
			}
			var settings = CreatePreviewSettings();
			GeneratePreviewImage(settings, Width);
		}

		/// <summary>
		/// Checks run in order and stop at the first failure: the marker maxima against the minima,
		/// then height below the minimum, then height above the maximum. Width is not compared
		/// against its bounds here. For example, with MaxHeightMm 3 and MinHeightMm 4 the first
		/// check already fails with the not-allowed message.
		/// </summary>
		public override bool Validate() {
			ErrorMessage = null;

			if (MaxWidthMm < MinWidthMm || MaxHeightMm < MinHeightMm) {
				ErrorMessage = Resources.BarcodeErrorCodeNotAllowed;
				return false;
			}

			if (HeightMm < MinHeightMm) {
				ErrorMessage = Resources.BarcodeErrorCodeHeightTooSmall;
				return false;
			}

			if (HeightMm > MaxHeightMm) {
				ErrorMessage = Resources.BarcodeErrorCodeHeightTooLarge;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Preview text per barcode type, read only through DefaultContent.
		/// </summary>
		private static readonly IDictionary<BarcodeType, string> _barcodeDescriptions = new Dictionary<BarcodeType, string> {
			{ BarcodeType.Ean13, "EAN13*" },
			{ BarcodeType.CodeUpca, "E A N – 8 * " },
			{ BarcodeType.CodeUpce, "9*00 61 052 82 13*7" },
			{ BarcodeType.ISBN10, "E A N – 8 * " },
			{ BarcodeType.ISBN13, "EAN13*" },
			{ BarcodeType.Codebar, "9*00 61 052 82 13*7" },
			{ BarcodeType.Code39, "E A N – 8 * " },
			{ BarcodeType.Code128C, "9*00 61 052 82 13*7" },
			{ BarcodeType.Code93, "E A N – 8 * " },
			{ BarcodeType.Code128, "MSI*" },
			{ BarcodeType.Code39Extended, "C93*" },
			{ BarcodeType.Code93Extended, "C93*" },
			{ BarcodeType.CodeMsi, "MSI*" },
			{ BarcodeType.Code128A, "C128A*" },
			{ BarcodeType.Code128B, "C128B*" },
			{ BarcodeType.Plessey, "PLESSEY**" }
		};
	}
}

/*
 * Edits a one-dimensional barcode cell whose type comes from a fixed list of three, and holds
 * checksum and text flags alongside the size and colour options of the base class. Unlike the
 * image editor, its setters only raise change notifications and build no preview. The chosen
 * values are read once, when ConfirmBarcode hands a Barcode1DDescription to the component settings
 * service.
 */
using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Services;
using Ralsalor.Core.Factories;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Services;
using System.Collections.Generic;

namespace Ralsalor.Printing.GridReliant.ViewModel {
	public class Barcode1DEditorViewModel : BarcodeEditorViewModelBase, IBarcode1DEditorViewModel {
		private bool _showChecksum;
		private bool _renderChecksum;
		private bool _showText = true;
		private bool _canDisableChecksumRendering;

		/// <summary>
		/// Static, so every instance shares this one list of offered types and passes it to the
		/// base class.
		/// </summary>
		private static readonly IList<BarcodeItemViewModel> _barcodes = new List<BarcodeItemViewModel> {
			new BarcodeItemViewModel(BarcodeType.PZN8, false, false),
			new BarcodeItemViewModel(BarcodeType.PZN7, false, false),
			new BarcodeItemViewModel(BarcodeType.HIBC, false, false)
		};

		private const int MinimumWidthMm = 10;
		private const int MinimumHeightMm = 4;

		public Barcode1DEditorViewModel(IMarkerComponentSettingsService componentSettingsService)
			: base(componentSettingsService, _barcodes) {
			MinWidthMm = MinimumWidthMm;
			MinHeightMm = MinimumHeightMm;
		}

		public override void ConfirmBarcode(IList<Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings> componentSettings, decimal mediaHeight, int rowIndex, int colIndex, int area, int barcodeId) {
			// Sizes are multiplied by 12 and truncated, so 10.5 mm becomes 126. Module size is
			// passed as 0, and barcodeId is cast directly to BarcodeType.
			var barcodeDescription = new Barcode1DDescription(
				(int)(WidthMm * 12),
				(int)(HeightMm * 12),
				(BarcodeType)barcodeId,
				ShowChecksum,
				ShowText,
				RenderChecksum,
				0,
				InvertColors,
				AutoSize);

			ComponentSettingsService.ChangeCellToBarcode1D(componentSettings, mediaHeight, rowIndex, colIndex, area, barcodeDescription);
		}

		public bool ShowChecksum {
			get => _showChecksum;
			set => SetProperty(ref _showChecksum, value);
		}

		public bool RenderChecksum {
			get => _renderChecksum;
			set => SetProperty(ref _renderChecksum, value);
		}

		public bool ShowText {
			get => _showText;
			set => SetProperty(ref _showText, value);
		}

		public bool CanDisableChecksumRendering { get => _canDisableChecksumRendering; set => SetProperty(ref _canDisableChecksumRendering, value); }
	}
}

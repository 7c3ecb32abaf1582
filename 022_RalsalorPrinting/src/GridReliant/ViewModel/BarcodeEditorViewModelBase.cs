/*
 * Holds the state and checks shared by the barcode editors: target sizes in millimetres with pixel
 * equivalents at 12 per millimetre, marker maxima, minima set by subclasses, colour and auto-size
 * flags, and an error message. SetInitialSize must run first, because it sets the maxima that
 * Validate compares against. The size setters notify and call OnSizeChanged, which by default only
 * validates. Subclasses override it, OnColorInversion and CreatePreviewSettings to refresh a
 * preview, and implement ConfirmBarcode to write the result into a cell.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Prism.Mvvm;
using Ralsalor.Common.Graphics;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Properties;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Ralsalor.Printing.GridReliant.ViewModel {
	public abstract class BarcodeEditorViewModelBase : BindableBase, IBarcodeTypeViewModel {
		private decimal _widthMm;
		private decimal _heightMm;
		private string _errorMessage;
		private bool _invertColors;
		private BitmapImage _image;
		private decimal _minWidthMm;
		private decimal _minHeightMm;
		private bool _autoSize;
		private decimal _maxWidthMm;
		private decimal _maxHeightMm;
		private int _selectedBarcodeId;
		private readonly IList<BarcodeItemViewModel> _barcodeTypes;
		protected readonly IMarkerComponentSettingsService ComponentSettingsService;

		public abstract void ConfirmBarcode(IList<IComponentSettings> componentSettings, decimal mediaHeight,
			int rowIndex, int colIndex, int area, int barcodeId);

		protected BarcodeEditorViewModelBase(IMarkerComponentSettingsService componentSettingsService, IList<BarcodeItemViewModel> barcodeItems) {
			_barcodeTypes = barcodeItems;
			ComponentSettingsService = componentSettingsService;
		}

		/// <summary>
		/// Only derived classes can set the image, and setting it raises no change notification.
		/// </summary>
		public BitmapImage Image {
			get => _image;
			protected set => _image = value;
		}

		/// <summary>
		/// Plain setters without notification; each subclass sets the minima in its constructor.
		/// </summary>
		public decimal MinWidthMm {
			set => _minWidthMm = value;
			get => _minWidthMm;
		}

		public decimal MinHeightMm {
			set => _minHeightMm = value;
			get => _minHeightMm;
		}

		public virtual decimal WidthMm {
			set {
				// Equal values return early, so no notification or validation happens. A new value
				// also notifies Width, which is derived from it.
				if (value == _widthMm) {
					return;
				}
				_widthMm = value;
				RaisePropertyChanged(nameof(WidthMm));
				RaisePropertyChanged(nameof(Width));
				OnSizeChanged();
			}
			get => _widthMm;
		}

		public virtual decimal HeightMm {
			set {
				if (value == _heightMm) {
					return;
				}

				_heightMm = value;
				RaisePropertyChanged(nameof(HeightMm));
				RaisePropertyChanged(nameof(Height));
				OnSizeChanged();
			}
			get => _heightMm;
		}

		public bool InvertColors {
			set { SetProperty(ref _invertColors, value, OnColorInversion); }
			get => _invertColors;
		}

		public bool AutoSize {
			set { SetProperty(ref _autoSize, value); }
			get => _autoSize;
		}

		/// <summary>
		/// Set only by SetInitialSize, and without change notification.
		/// </summary>
		public decimal MaxWidthMm { get => _maxWidthMm; private set { _maxWidthMm = value; } }
		public decimal MaxHeightMm { get => _maxHeightMm; private set { _maxHeightMm = value; } }
		/// <summary>
		/// Pixel sizes are millimetres times 12, truncated, so 10.05 mm gives 120.
		/// </summary>
		public int Height => (int)(HeightMm * 12);

		public int Width => (int)(WidthMm * 12);

		public int MaxHeight => (int)(MaxHeightMm * 12);

		public int MaxWidth => (int)(MaxWidthMm * 12);

		public virtual IBarcodeSettings CreatePreviewSettings()
		{
			return null;
		}

		protected virtual void OnSizeChanged() {
			Validate();
		}

		protected virtual void OnColorInversion() {}

		/// <summary>
		/// Maxima are set before the sizes because each size setter validates against them. A zero
		/// maximum width means none was given: with maxHeightMm 5, the maximum width becomes 50 mm,
		/// the initial width 20 mm, and the height starts at the full 5 mm.
		/// </summary>
		public virtual void SetInitialSize(decimal maxWidthMm, decimal maxHeightMm) {
			MaxHeightMm = maxHeightMm;
			MaxWidthMm = maxWidthMm == decimal.Zero ? maxHeightMm * 10 : maxWidthMm;
			HeightMm = MaxHeightMm;
			WidthMm = maxWidthMm == decimal.Zero ? maxHeightMm * 4 : maxWidthMm;
		}

		/// <summary>
		/// Checks run in order, and the first failure sets its message and returns false. Marker
		/// maxima below the minima make the cell unusable whatever size is chosen.
		/// </summary>
		public virtual bool Validate() {
			ErrorMessage = null;

			if (MaxWidthMm < MinWidthMm || MaxHeightMm < MinHeightMm) {
				ErrorMessage = Resources.BarcodeErrorCodeNotAllowed;
				return false;
			}

			if (WidthMm < MinWidthMm) {
				ErrorMessage = Resources.BarcodeErrorCodeWidthTooSmall;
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

			if (WidthMm > MaxWidthMm) {
				ErrorMessage = Resources.BarcodeErrorCodeWidthTooLarge;
				return false;
			}

			return true;
		}

		public string ErrorMessage {
			set {
				// Equal values, including null over null, raise no notification.
				if (value == _errorMessage) {
					return;
				}

				_errorMessage = value;
				RaisePropertyChanged(nameof(ErrorMessage));
			}
			get => _errorMessage;
		}

		/// <summary>
		/// The base setter stores the value without notification; the image editors override it to
		/// regenerate the preview.
		/// </summary>
		public virtual int SelectedBarcodeId {
			set { _selectedBarcodeId = value; }
			get => _selectedBarcodeId;
		}

		public IList<BarcodeItemViewModel> BarcodeTypes => _barcodeTypes;
	}
}

/*
 * Reports one unsupported-character error when any visible barcode's text fails the character
 * check of the barcode info registered for its code type. The infos are injected once and searched
 * for each barcode during validation.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Linq;
using Ralsalor.Printing.MkSeriesDevices.Navigator.Barcode;

namespace Ralsalor.Printing.MkSeriesDevices.Validators
{
	public class MkBarcodeTextValidator : MkValidatorBase
	{
		/// <summary>
		/// Must hold exactly one info per barcode code type that a marker can use, or the lookup
		/// below throws.
		/// </summary>
		private readonly IBarcodeInfo[] _barcodesInfo;

		public MkBarcodeTextValidator(IBarcodeInfo[] barcodesInfo)
		{
			_barcodesInfo = barcodesInfo;
		}

		public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
		{
			var ret = new List<IValidationInfo>();
			var components = markerViewModel.ComponentsViewModel.OfType<IBarcodeViewModel>();
			// Evaluation stops at the first barcode whose text fails, so at most one entry is
			// added.
			var brokenComponent = components.FirstOrDefault(GetBrokenComponent);

			if (brokenComponent != null)
			{
				ret.Add(MkValidationInfo.UnsupportedBarcodeCharacter);
			}
			return ret;
		}

		private bool GetBrokenComponent(IBarcodeViewModel barcodeComponent)
		{
			var componentSettings = barcodeComponent.Settings as IBarcodeSettings;
			// Single throws when no info or more than one info matches the code type. The lookup
			// runs before the hidden check, so a hidden barcode still needs a matching info.
			var barcode = _barcodesInfo.Single(x => x.BarcodeType == componentSettings.CodeType);
			// The info checks the text together with the settings, so the same text can pass or
			// fail depending on them.
			return !barcodeComponent.IsHidden && !barcode.CheckValue(barcodeComponent.Text, componentSettings);
		}
	}
}

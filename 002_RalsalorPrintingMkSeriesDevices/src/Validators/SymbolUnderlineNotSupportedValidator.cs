/*
 * Adds one SymbolUnderlineNotSupported entry when any visible text box on the marker has underline
 * on and contains an electric symbol character. Otherwise it returns an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Printing.MkSeriesDevices.Validators
{
	public class SymbolUnderlineNotSupportedValidator : MkValidatorBase
	{
		public override IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
		{
			var validationInfoList = new List<IValidationInfo>();
			// FirstOrDefault stops at the first match, so several offending text boxes still
			// produce just one entry.
			if (markerViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>().FirstOrDefault(GetBrokenComponent) != null)
			{
				validationInfoList.Add(MkValidationInfo.SymbolUnderlineNotSupported);
			}
			return validationInfoList;
		}

		private static bool GetBrokenComponent(ITextBoxComponentViewModel textComponent)
		{
			var settings = textComponent.Settings as ITextBoxSettings;
			// Null text becomes an empty array, so such a component never matches.
			var text = textComponent.Text?.ToCharArray() ?? new char[0];
			return !textComponent.IsHidden && settings != null && settings.Underline == Underline.True && text.Any(SymbolHelper.IsElectricSymbol);
		}
	}
}

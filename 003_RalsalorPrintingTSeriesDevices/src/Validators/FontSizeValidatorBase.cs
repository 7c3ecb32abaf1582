/*
 * Checks the font size of the marker's first text box against a set that each derived class
 * supplies, and adds UnsupportedFontSize when the size is not in it. Derived classes also decide
 * in CanBeUsed which printer and media the check applies to; markers without text box settings
 * pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.MarkerComponents.Validation;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Printing.TSeriesDevices.Validators
{
    public abstract class FontSizeValidatorBase : IMarkerValidator
    {
        public abstract bool CanBeUsed(int printerId, IMedia media);
        public IList<IValidationInfo> Validate(IMarkerViewModel markerViewModel, int printerId)
        {
            var result = new List<IValidationInfo>();

            var textBoxSettings = markerViewModel.GetComponentsSettings().OfType<ITextBoxSettings>().FirstOrDefault();

            if (textBoxSettings == null)
            {
                return result;
            }

            // Membership is exact value equality, so a size of 2.5 fails unless 2.5 itself is in
            // the set.
            if (!SupportedFontSizes.Contains(textBoxSettings.FontSize))
            {
                result.Add(RalsalorValidationInfo.UnsupportedFontSize);
            }

            return result;
        }

        protected abstract HashSet<decimal> SupportedFontSizes { get; }
    }
}

/*
 * Reports whether a marker controller has any text box that can take an inversion. Its settings
 * must hold a text data source whose IsFixed is false, and its joined value must contain the
 * indicator at least the requested number of times, counted without overlap.
 */
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Controller;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.Service
{
    public class ContentInversionMarkerControllerValidationService : IContentInversionMarkerControllerValidationService
    {
        public bool ValidateForIndicator(IMarkerController markerController, string indicator, int occurrence)
        {
            bool HasFixedDataSource(ITextBoxComponentViewModel textBoxComponentViewModel)
            {
                if (textBoxComponentViewModel.Settings is ITextBoxSettings settings &&
                    settings.DataSource is IComponentTextDataSource textDataSource)
                {
                    return !textDataSource.IsFixed;
                }

                return false;
            }

            bool DoContainsMatchForOccurrence(ITextBoxComponentViewModel textBoxComponentViewModel, string s, int i)
            {
                if (textBoxComponentViewModel.Model == null)
                {
                    return false;
                }

                const int notFound = -1;
                
                if (!textBoxComponentViewModel.Model.JoinedValue.Contains(s))
                {
                    return false;
                }

                int validOccurrences = 0;

                for (var index = 0; index < textBoxComponentViewModel.Model.JoinedValue.Length; index++)
                {
                    var nextIndicatorIndex = textBoxComponentViewModel.Model.JoinedValue.IndexOf(s, index, System.StringComparison.CurrentCulture);
                    if (nextIndicatorIndex == notFound)
                    {
                        break;
                    }
                    else
                    {
                        // Moving index to the match's last character lets the loop increment
                        // resume just past it, so matches never overlap; for "a-b-c" and "-" the
                        // hits at 1 and 3 give counts 1 and 2.
                        index = nextIndicatorIndex + s.Length - 1;
                        validOccurrences++;
                        // An occurrence of zero or less is met by the first match.
                        if (validOccurrences >= i)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            // Any stops at the first text box that passes both checks.
            return markerController.ViewModel.ComponentsViewModel.OfType<ITextBoxComponentViewModel>()
                .Any(e => HasFixedDataSource(e) && DoContainsMatchForOccurrence(e, indicator, occurrence));
        }
    }
}

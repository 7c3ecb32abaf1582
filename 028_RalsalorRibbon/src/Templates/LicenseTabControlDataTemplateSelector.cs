/*
 * Chooses the license tab's template: TrialLicense for view models that implement
 * ITrialLicenseViewModel, and FullLicense for every other item, including null.
 */
using System.Windows;
using System.Windows.Controls;
using Ralsalor.Ribbon.ViewModels.RegistrationDialog;

namespace Ralsalor.Ribbon.Templates
{
    public class LicenseTabControlDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TrialLicense { get; set; }
        public DataTemplate FullLicense { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // There is no separate default template here, so any item that is not a trial item
            // gets FullLicense.
            if (item is ITrialLicenseViewModel)
            {
                return TrialLicense;
            }
            return FullLicense;
        }
    }
}

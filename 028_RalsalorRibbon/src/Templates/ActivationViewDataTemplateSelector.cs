/*
 * Picks the activation view's DataTemplate from the runtime type of the bound view model, and
 * falls back to Default for anything else.
 */
using System.Windows.Controls;
using Ralsalor.Ribbon.ViewModels.RegistrationDialog;

namespace Ralsalor.Ribbon.Templates
{
    public class ActivationViewDataTemplateSelector: DataTemplateSelector
    {
        public System.Windows.DataTemplate NorbezaAccountActivation { get; set; }
        public System.Windows.DataTemplate OnlineActivation { get; set; }
        public System.Windows.DataTemplate OfflineActivation { get; set; }
        public System.Windows.DataTemplate Default { get; set; }

        public override System.Windows.DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            // Cases are tested from top to bottom, so a view model that implements several of
            // these interfaces gets the first match. A null item matches no type pattern and
            // returns Default.
            switch (item)
            {
                case INorbezaAccountActivationViewModel _:
                    return NorbezaAccountActivation;
                case IOnlineActivationViewModel _:
                    return OnlineActivation;
                case IOfflineActivationViewModel _:
                    return OfflineActivation;
                default:
                    return Default;
            }
        }
    }
}

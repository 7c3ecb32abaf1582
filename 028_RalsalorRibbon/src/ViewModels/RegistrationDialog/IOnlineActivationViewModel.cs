/*
 * Online serial activation form. It collects company, address, postal code, city, country, first
 * and last name, email, phone and a newsletter flag. It also has a data policy address, a command
 * to open that policy, and an error message.
 */
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels.RegistrationDialog
{
    public interface IOnlineActivationViewModel : ISerialActivationViewModel
    {
        string CompanyName { get; set; }
        string Address { get; set; }
        string PostalCode { get; set; }
        string City { get; set; }
        string Country { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string Email { get; set; }
        string Phone { get; set; }
        bool Newsletter { get; set; }

        string DataPolicyAddress { get; }

        DelegateCommand OpenDataPrivacyPolicyCommand { get; }

        string ErrorMessage { get; set; }
    }
}

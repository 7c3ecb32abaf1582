/*
 * Asks the user about unsaved changes through async confirmations that return bool, and exposes
 * whether closing the application was cancelled.
 */
using System.Threading.Tasks;
using System.Windows;

namespace Ralsalor.Core.Services
{
    public interface IUnsavedChangesService
    {
        bool CancelAppClosing { get; }

        Task<bool> ShowUnsavedChangesConfirmation(bool onProjectClose = false);

        /// <summary>
        /// onProjectClose defaults to false here, as it does in ShowUnsavedChangesConfirmation.
        /// </summary>
        Task<bool> ShowMustBeSavedConfirmation(string confirmTitle, string confirmContent, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage, bool onProjectClose = false);
    }
}

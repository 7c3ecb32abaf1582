using System;
using System.Threading.Tasks;
using Ralsalor.Cloud.Services;
using Ralsalor.Core.Interaction;
using Ralsalor.Ribbon.ViewModels;
using Ralsalor.Ribbon.Views;

namespace Ralsalor.Ribbon.Services
{
    /// <summary>
    /// Opens the share dialog for a cloud file: the dialog's lists start loading for the file and
    /// the dialog is shown with the file name as title; the callback gets the closed dialog.
    /// </summary>
    public class ShareCloudFileService : IShareCloudFileService
    {
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly Func<IShareFileModalView> _createView;
        private readonly Func<IShareFileModalViewModel> _createViewModel;

        public ShareCloudFileService(IInteractionViewModel interactionViewModel, Func<IShareFileModalView> createView,
            Func<IShareFileModalViewModel> createViewModel)
        {
            _interactionViewModel = interactionViewModel;
            _createView = createView;
            _createViewModel = createViewModel;
        }

        public async Task Share(string id, string name, Action<OpenModalDialogNotification> callback)
        {
            var viewModel = _createViewModel();
            var view = _createView();
            view.ViewModel = viewModel;

            // Loading runs while the dialog is shown, which shows IsBusy meanwhile.
            var initialization = viewModel.Initialize(id, name);

            var notification = new OpenModalDialogNotification(view)
            {
                Title = name
            };
            _interactionViewModel.ShowModalDialog(notification, callback);

            await initialization;
        }
    }
}

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows;
    using Ralsalor.Core.Interaction;
    using Ralsalor.Core.MarkerComponents;
    using Ralsalor.Printing.MkSeriesDevices.View;
    using Ralsalor.Printing.MkSeriesDevices.ViewModel;
    using Ralsalor.Printing.MkSeriesDevices.Properties;
    using Size = System.Drawing.Size;

    /// <summary>
    /// Runs the image import: pick a file, check its size, load it, edit it in a modal dialog, then
    /// return compressed 1-bit data with its size. Every cancel or failure ends in
    /// OperationCanceledException.
    /// </summary>
    [CLSCompliant(false)]
    public class ImageLoaderService : IImageLoaderService
    {
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IFileHelperService _fileHelperService;
        private readonly IImageConverter _imageConverter;

        private readonly Func<IEditImageDialogView> _createEditImageDialog;
        private readonly Func<IEditImageDialogViewModel> _createEditImageDialogViewModel;

        public ImageLoaderService(IInteractionViewModel interactionViewModel, IFileHelperService fileHelperService,
            IImageConverter imageConverter,
            Func<IEditImageDialogView> createEditImageDialog, Func<IEditImageDialogViewModel> createEditImageDialogViewModel)
        {
            _interactionViewModel = interactionViewModel;
            _fileHelperService = fileHelperService;
            _imageConverter = imageConverter;
            _createEditImageDialog = createEditImageDialog;
            _createEditImageDialogViewModel = createEditImageDialogViewModel;
        }

        public KeyValuePair<byte[], Size> LoadImageFromFile(int maxWidth, int maxHeight, Orientation orientation)
        {
            var selectFileNotificaiton = new SelectFileNotification
            {
                Filter = Resources.ImageFileFilter
            };
            _interactionViewModel.SelectFileInteractionRequest.Raise(selectFileNotificaiton);
            // A null result counts as cancel.
            if(!(selectFileNotificaiton.Result ?? false)) { throw new OperationCanceledException(); }

            Bitmap bitmap;
            // Files over 2,000,000 bytes are refused after an error message, before any decoding.
            if(_fileHelperService.GetFileSizeFromFilePath(selectFileNotificaiton.FileName) > 2000000)
            {
                _interactionViewModel.ConfirmationRequest.Raise(new CancelableConfirmation
                {
                    Icon = MessageBoxImage.Error,
                    Buttons = MessageBoxButton.OK,
                    Title = Resources.EditLayoutImageTooBigTitle,
                    Content = Resources.EditLayoutImageTooBigContent
                });
                throw new OperationCanceledException();
            }
            try
            {
                // GDI+ throws on unreadable or unsupported files. The user sees an error, and the
                // cause is kept as the inner exception.
                bitmap = _imageConverter.GetBitmapFromFile(selectFileNotificaiton.FileName);
            }
            catch(Exception e)
            {
                _interactionViewModel.ConfirmationRequest.Raise(new CancelableConfirmation
                {
                    Icon = MessageBoxImage.Error,
                    Buttons = MessageBoxButton.OK,
                    Title = Resources.EditLayoutImageCorruptedTitle,
                    Content = Resources.EditLayoutImageCorruptedContent
                });
                throw new OperationCanceledException("LoadImageFromFile", e);
            }

            var editImageDialogViewModel = _createEditImageDialogViewModel.Invoke();
            editImageDialogViewModel.Init(bitmap, maxWidth, maxHeight, orientation);

            var editImageDialog = _createEditImageDialog.Invoke();
            editImageDialog.ViewModel = editImageDialogViewModel;
            var editImageNotification = new OpenModalDialogNotification(editImageDialog)
            {
                Title = editImageDialogViewModel.Title
            };
            _interactionViewModel.OpenModalDialogInteractionRequest.Raise(editImageNotification);

            if(!editImageNotification.Confirmed) { throw new OperationCanceledException(); }

            // The size returned is that of the bitmap the dialog generated, which may differ from
            // the file's own size.
            return new KeyValuePair<byte[], Size>(_imageConverter.BitmapToColorBits(editImageDialogViewModel.GeneratedBlackAndWhiteBitmap),
                new Size(editImageDialogViewModel.GeneratedBlackAndWhiteBitmap.Width, editImageDialogViewModel.GeneratedBlackAndWhiteBitmap.Height));
        }
    }
}

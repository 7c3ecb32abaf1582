/*
 * Lets the user pick an image file and loads it as a Bitmap, reporting problems through the
 * interaction view model. OpenImageFromDialog shows a file dialog and passes the chosen name to
 * OpenImageFromFile, which rejects oversized files and files the converter cannot read. Every
 * failure, including a cancelled dialog, ends in OperationCanceledException after any error
 * message has been shown.
 */
using System;
using System.Drawing;
using System.Windows;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.GridReliant.Properties;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class ImageOpenService : IImageOpenService
    {
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IFileHelperService _fileHelperService;
        private readonly IImageConverter _imageConverter;

        /// <summary>
        /// Upper limit compared directly with the value GetFileSizeFromFilePath returns; larger
        /// files are refused.
        /// </summary>
        private const int FileSizeInKBLimit = 2000000;

        public ImageOpenService(IInteractionViewModel interactionViewModel, IFileHelperService fileHelperService, IImageConverter imageConverter)
        {
            _interactionViewModel = interactionViewModel;
            _fileHelperService = fileHelperService;
            _imageConverter = imageConverter;
        }

        /// <inheritdoc />
        public BitmapDescription OpenImageFromDialog()
        {
            var saveFileNotification = new SelectFileNotification() { Filter = Properties.Resources.ImageFileFilter };
            _interactionViewModel.ShowFileDialog(saveFileNotification, delegate { });

            // Result is read after ShowFileDialog returns, and anything but true, null included,
            // is treated as cancellation.
            if (saveFileNotification.Result != true)
            {
                throw new OperationCanceledException();
            }

            return OpenImageFromFile(saveFileNotification.FileName);
        }

        /// <inheritdoc />
        public BitmapDescription OpenImageFromFile(string fileName)
        {
            var fileSize = _fileHelperService.GetFileSizeFromFilePath(fileName);
            // A size equal to the limit is still accepted.
            if (fileSize > FileSizeInKBLimit)
            {
                var filesNotification = new CancelableConfirmation()
                {
                    Icon = MessageBoxImage.Error,
                    Buttons = MessageBoxButton.OK,
                    Title = Resources.EditLayoutImageTooBigTitle,
                    Content = Resources.EditLayoutImageTooBigContent
                };
                _interactionViewModel.ShowConfirmationDialog(filesNotification);

                throw new OperationCanceledException();
            }

            Bitmap bitmap;
            try
            {
                bitmap = _imageConverter.GetBitmapFromFile(fileName);
            }
            catch (Exception e)
            {
                // Any exception from loading is shown as a corrupted-image message and kept as the
                // inner exception.
                var filesNotification = new CancelableConfirmation()
                {
                    Icon = MessageBoxImage.Error,
                    Buttons = MessageBoxButton.OK,
                    Title = Resources.EditLayoutImageCorruptedTitle,
                    Content = Resources.EditLayoutImageCorruptedContent
                };
                _interactionViewModel.ShowConfirmationDialog(filesNotification);

                throw new OperationCanceledException("Uploaded Image is not working.", e);
            }

            // The file name travels with the Bitmap in the returned description.
            return new BitmapDescription(bitmap, fileName);
        }
    }
}

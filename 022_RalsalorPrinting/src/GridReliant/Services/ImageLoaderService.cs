namespace Ralsalor.Printing.GridReliant.Services
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using Norbeza.Core.Components.Enums;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    using Ralsalor.Common.Services;
    using Ralsalor.Core.Interaction;
    using Ralsalor.Printing.GridReliant.Navigator;
    using Ralsalor.Printing.GridReliant.View;
    using Ralsalor.Printing.GridReliant.ViewModel;

    /// <summary>
    /// Runs the image import: the edit dialog picks the file and prepares the image, then the
    /// result comes back as compressed pixel rows with its size and settings. Every cancel ends in
    /// OperationCanceledException.
    /// </summary>
    [CLSCompliant(false)]
    public class ImageLoaderService : IImageLoaderService
    {
        private readonly IInteractionViewModel _interactionViewModel;
        private readonly IImageCompressor _imageCompressor;

        private readonly Func<IEditImageDialogView> _createEditImageDialog;
        private readonly Func<IEditImageDialogViewModel> _createEditImageDialogViewModel;

        public ImageLoaderService(IInteractionViewModel interactionViewModel, IImageCompressor imageCompressor,
            Func<IEditImageDialogView> createEditImageDialog, Func<IEditImageDialogViewModel> createEditImageDialogViewModel)
        {
            _interactionViewModel = interactionViewModel;
            _imageCompressor = imageCompressor;
            _createEditImageDialog = createEditImageDialog;
            _createEditImageDialogViewModel = createEditImageDialogViewModel;
        }

        public ImageDescription LoadImageFromFile(int maxWidth, int maxHeight, Orientation orientation, int printerId, IImageSettings currentSettings)
        {
            var editImageDialogViewModel = _createEditImageDialogViewModel.Invoke();
            editImageDialogViewModel.Initialize(maxWidth, maxHeight, orientation, printerId, currentSettings);

            var editImageDialog = _createEditImageDialog.Invoke();
            editImageDialog.ViewModel = editImageDialogViewModel;
            var editImageNotification = new OpenModalDialogNotification(editImageDialog)
            {
                Title = editImageDialogViewModel.Title
            };
            _interactionViewModel.ShowModalDialog(editImageNotification, e => { });

            var image = editImageDialogViewModel.OutputImage;
            if (!editImageNotification.Confirmed || image == null) { throw new OperationCanceledException(); }

            // The size returned is that of the bitmap the dialog generated, which may differ from
            // the file's own size.
            return new ImageDescription(image.Width, image.Height, ToColorBits(image),
                editImageDialogViewModel.PreserveColorImage, editImageDialogViewModel.AutoSize,
                editImageDialogViewModel.SourcePath, editImageDialogViewModel.BlackSamplingLevel);
        }

        /// <summary>
        /// Stores the pixel rows as the bitmap holds them, padded to the stride, in its own format
        /// (1 bpp for black and white, 32 bpp for colour), compressed. This is the layout the image
        /// converter reads back.
        /// </summary>
        private byte[] ToColorBits(Bitmap bitmap)
        {
            var bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, bitmap.PixelFormat);
            var data = new byte[bitmapData.Stride * bitmap.Height];
            Marshal.Copy(bitmapData.Scan0, data, 0, data.Length);
            bitmap.UnlockBits(bitmapData);
            return _imageCompressor.Compress(data);
        }
    }
}

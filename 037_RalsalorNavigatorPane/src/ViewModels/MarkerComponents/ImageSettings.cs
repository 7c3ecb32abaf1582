/*
 * Settings for an image component: the grid layout values from the base class plus raw image
 * bytes, pixel size and a color-preservation flag. Clone creates a new ImageSettings with the same
 * Id, and the image-specific CopySettingsTo runs the base copy first and then copies the four
 * image values.
 */
using System;
using Newtonsoft.Json;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class ImageSettings : GridComponentSettings, IImageSettings
    {
        private byte[] _imageData;
        private int _imageWidth;
        private int _imageHeight;
        private bool _preserveColor;

        /// <summary>
        /// Excluded from Newtonsoft JSON output, since it describes code rather than data.
        /// </summary>
        [JsonIgnore]
        public override Type ViewModelType => typeof(IImageComponentViewModel);

        public byte[] ImageData
        {
            get => _imageData;
            set => _imageData = value;
        }

        public int ImageWidth
        {
            get => _imageWidth;
            set => _imageWidth = value;
        }


        public int ImageHeight
        {
            get => _imageHeight;
            set => _imageHeight = value;
        }

        public bool PreserveColor
        {
            get => _preserveColor;
            set => _preserveColor = value;
        }
        
        /// <summary>
        /// The local has the static type ImageSettings, so overload resolution picks the
        /// IImageSettings overload declared here, which copies the image fields as well as the
        /// layout.
        /// </summary>
        public override object Clone()
        {
            var cloneSettings = new ImageSettings { Id = this.Id };
            this.CopySettingsTo(cloneSettings);
            return cloneSettings;
        }

        /// <summary>
        /// ImageData is assigned by reference, so a clone made by Clone holds the same byte array
        /// instance as the original.
        /// </summary>
        public void CopySettingsTo(IImageSettings target)
        {
            base.CopySettingsTo(target);
            target.ImageData = this.ImageData;
            target.ImageHeight = this.ImageHeight;
            target.ImageWidth = this.ImageWidth;
            target.PreserveColor = this.PreserveColor;
        }
    }
}

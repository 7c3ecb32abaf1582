/*
 * Settings for an image component: raw image bytes, a size and a colour flag on top of the grid
 * fields. Clone sets Id and then copies the grid fields, followed by the image fields.
 */
using System;
using Newtonsoft.Json;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Markers.Components.Settings
{
    public class ImageSettings : GridComponentSettings, IImageSettings
    {
        [JsonIgnore]
        public override Type ViewModelType
        {
            get { return typeof (IImageComponentViewModel); }
        }

        /// <summary>
        /// May be null; nothing here checks it.
        /// </summary>
        private byte[] _imageData;
        public byte[] ImageData
        {
            get { return _imageData; }
            set { _imageData = value; }
        }

        private int _imageWidth;
        public int ImageWidth
        {
            get { return _imageWidth; }
            set { _imageWidth = value; }
        }

        private int _imageHeight;
        public int ImageHeight
        {
            get { return _imageHeight; }
            set { _imageHeight = value; }
        }

        private bool _preserveColor;
        public bool PreserveColor
        {
            get { return _preserveColor; }
            set {  _preserveColor = value; }
        }

        public override object Clone()
        {
            ImageSettings settings = new ImageSettings
            {
                Id = Id
            };
            CopySettingsTo(settings);
            return settings;
        }

        public void CopySettingsTo(IImageSettings target)
        {
            base.CopySettingsTo(target);

            // The byte array is assigned by reference, so a clone and its source share one buffer.
            // Changing bytes in one shows in the other, while assigning a new array to either does
            // not.
            target.ImageData = ImageData;
            target.ImageHeight = ImageHeight;
            target.ImageWidth = ImageWidth;
            target.PreserveColor = PreserveColor;
        }
    }
}

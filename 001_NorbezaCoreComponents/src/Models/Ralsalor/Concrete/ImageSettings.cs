/*
 * Image content for a grid cell: raw bytes, pixel size, colour and sampling options and a source
 * path. Clone keeps the Id and copies through CopySettingsTo, which runs the grid copy first.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class ImageSettings : GridComponentSettings, IImageSettings
    {
        public byte[] ImageData { get; set; }
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public bool PreserveColor { get; set; }
        public int BlackSamplingLevel { get; set; }        
        public bool AutoSize { get; set; }
        public string SourcePath { get; set; }
        
        public override object Clone()
        {
            var res = new ImageSettings { Id = Id };
            CopySettingsTo(res);
            return res;
        }

        public void CopySettingsTo(IImageSettings target)
        {
            base.CopySettingsTo(target);
            // Only the array reference is copied, so the clone and the original share the same
            // bytes, and a change to the array's contents shows in both.
            target.ImageData = ImageData;
            target.ImageHeight = ImageHeight;
            target.ImageWidth = ImageWidth;
            target.PreserveColor = PreserveColor;
            target.AutoSize = AutoSize;
            target.SourcePath = SourcePath;
            target.BlackSamplingLevel = BlackSamplingLevel;
        }
    }
}

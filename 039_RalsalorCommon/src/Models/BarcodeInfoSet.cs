/*
 * Holds the requested area, content, color inversion, text height and module size for rendering
 * one barcode.
 */
namespace Ralsalor.Common.Models
{
    public class BarcodeInfoSet
    {
        public int RequestedWidth { get; set; }
        public int RequestedHeight { get; set; }
        public string Content { get; set; }
        public bool InvertColors { get; set; }
        public int TextHeight { get; set; }
        public int ModuleSize { get; set; }
    }
}

/*
 * Implements the Zebra settings contract; all seven values are settable auto-properties that start
 * at zero and are kept without validation.
 */
namespace Ralsalor.Database.Core.Printing
{
    public class ZebraStorablePrinterSettings : IZebraStorablePrinterSettings
    {
        public decimal TearOffPosition { get; set; }
        public int BackFeedValue { get; set; }
        public decimal LabelHomeX { get; set; }
        public decimal LabelHomeY { get; set; }
        public int PrintSpeed { get; set; }
        public int DarknessLevel { get; set; }
        public int PrintModeValue { get; set; }
    }
}

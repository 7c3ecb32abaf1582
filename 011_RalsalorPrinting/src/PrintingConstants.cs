namespace Ralsalor.Printing
{
    /// <summary>
    /// Registration names and backstage positions used by the printing module.
    /// </summary>
    public static class PrintingConstants
    {
        public const string FactoryTagMainPieces = "PrintingMainPieces";
        public const string FactoryTagSaveToPrinterPieces = "PrintingSaveToPrinterPieces";
        public const string FactoryTagToolsPieces = "PrintingToolsPieces";
        public const string FactoryTagPieces = "PrintingPieces";

        public const string ViewModelTagPrintPreview = "ThermoPrintPreview";
        public const string ViewModelTagPrintSummary = "ThermoPrintSummary";
        public const string ViewModelTagThermoPriner = "ThermoPrinterBackstage";
        public const string ViewModelTagZoomSetup = "ThermoPrintPreviewZoom";

        public const string ThermoPrinterName = "ThermoPrinter";

        /// <summary>
        /// Backstage items are ordered by priority; OpenSpecificBackstageItemEvent names an item by
        /// it.
        /// </summary>
        public const byte PrintBackstageItemPriority = 40;
        public const byte SaveToPrinterBackstageItemPriority = 41;
    }
}

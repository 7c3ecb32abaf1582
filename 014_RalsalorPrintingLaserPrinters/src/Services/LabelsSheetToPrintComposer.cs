using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Factories;
using Ralsalor.Printing.LaserPrinters.Model;
using Ralsalor.Printing.Spooling.Services;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    /// <summary>
    /// Arranges markers for a label sheet, starting at the chosen row and column of the first sheet.
    /// </summary>
    public class LabelsSheetToPrintComposer : LabelsToPrintComposerBase
    {
        public LabelsSheetToPrintComposer(IEmptyTemplateFactory emptyTemplateFactory)
            : base(emptyTemplateFactory)
        {
        }

        public override bool IsSupported(IMediaDimension dimension) => dimension is IPaperSheetMediaDimension;

        /// <summary>
        /// The sheet is filled row by row: row 2, column 3 of a 4-column sheet leaves 4 + 2 labels
        /// empty.
        /// </summary>
        protected override int GetStartPosition(IMediaDimension mediaDimension, IPrintDialogPrinterSettings printerSettings)
        {
            var sheet = (IPaperSheetMediaDimension)mediaDimension;
            var laserSettings = (ILaserPrintDialogPrinterSettings)printerSettings;
            return sheet.Columns * (laserSettings.PrintStartRow - 1) + laserSettings.PrintStartColumn - 1;
        }
    }
}

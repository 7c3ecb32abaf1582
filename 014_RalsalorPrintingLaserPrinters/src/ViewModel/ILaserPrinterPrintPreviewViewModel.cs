/*
 * Extends the general print preview and data template naming with what a laser printer preview
 * shows: a grid description, a header and a hardware margin constraint.
 */
using System;
using System.Windows;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.LaserPrinters.ViewModel
{
    /// <summary>
    /// Laser printing print preview view model
    /// </summary>
    public interface ILaserPrinterPrintPreviewViewModel : IPrintPreviewViewModel, IDataTemplateNameProvider
    {
        IGridDescription GridDescription { get; }
        Int32 HeaderWidth { get; }
        Int32 HeaderHeight { get; }
        /// <summary>
        /// A WPF Thickness, so the header position is given as four edge offsets.
        /// </summary>
        Thickness HeaderPosition { get; }
        String HeaderContent { get; set; }
        string PrinterHardwareMarginConstraint { get; set; }
    }
}

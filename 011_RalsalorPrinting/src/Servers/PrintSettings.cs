/*
 * Carries the copy count, reverse-order flag, range list and first-only flag, fixed at
 * construction, plus a sorting mode and printer settings that stay settable afterwards.
 */
using System.Collections.Generic;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// The options of one print request, taken from the print backstage.
    /// </summary>
    public class PrintSettings : IPrintSettings
    {
        private readonly int _copies;
        private readonly bool _reverseOrder;
        /// <summary>
        /// The range list is kept as the caller's own reference, so later changes to that list show
        /// through Range.
        /// </summary>
        private readonly IList<IPrintRange> _range;
        private readonly bool _firstOnly;
        /// <summary>
        /// The sorting mode starts at its enum default and the printer settings at null until a
        /// caller sets them.
        /// </summary>
        private SortingMode _sortingMode;
        private IPrintDialogPrinterSettings _printerSettings;

        public PrintSettings(int copies, bool reverseOrder, IList<IPrintRange> range, bool firstOnly)
        {
            _copies = copies;
            _reverseOrder = reverseOrder;
            _range = range;
            _firstOnly = firstOnly;
        }

        public bool FirstOnly => _firstOnly;

        public int Copies => _copies;

        public bool ReverseOrder => _reverseOrder;

        public IList<IPrintRange> Range => _range;

        public SortingMode SortingMode
        {
            get { return _sortingMode; }
            set { _sortingMode = value; }
        }

        public IPrintDialogPrinterSettings PrinterSettings
        {
            get { return _printerSettings; }
            set { _printerSettings = value; }
        }
    }
}

/*
 * Stores the status of the last print step in a plain field that callers read and overwrite.
 */
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.Servers
{
    public class PrintDocumentResponse : IPrintDocumentResponse
    {
        private IPrintStepStatus _status;

        public IPrintStepStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }
}

using System.Collections.Generic;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.Services
{
    /// <summary>
    /// One preview build. A newer build sets Cancelled on the older one, which then drops its
    /// Result instead of showing it.
    /// </summary>
    public class CancellableTask
    {
        private volatile bool _cancelled;
        private IList<IMarkerPreviewViewModel> _result;

        public bool Cancelled
        {
            get { return _cancelled; }
            set { _cancelled = value; }
        }

        public IList<IMarkerPreviewViewModel> Result
        {
            get { return _result; }
            set { _result = value; }
        }
    }
}

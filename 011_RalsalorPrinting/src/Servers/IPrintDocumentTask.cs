using System;
using System.Collections.Generic;

namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// One queued print job: the request, the device's progress in the response, and the user
    /// actions the job waits for.
    /// </summary>
    public interface IPrintDocumentTask
    {
        bool IsDone { get; set; }

        IList<IUserAction> UserActions { get; }

        /// <summary>
        /// When IsDone was last set; done tasks leave the queue a while after this time.
        /// </summary>
        DateTime FinishTime { get; }

        IPrintDocumentRequest Request { get; }

        IPrintDocumentResponse Response { get; }

        bool IsRemoved { get; set; }

        bool Retry { get; set; }
    }
}

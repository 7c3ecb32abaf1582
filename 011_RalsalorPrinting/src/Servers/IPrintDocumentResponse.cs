using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// The device's side of a task: the status of the last print step, null until the job is
    /// initialised.
    /// </summary>
    public interface IPrintDocumentResponse
    {
        IPrintStepStatus Status { get; set; }
    }
}

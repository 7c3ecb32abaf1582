using Ralsalor.Core.Events;

namespace Ralsalor.Printing.Events
{
    /// <summary>
    /// Provides notifity for Printsetting to refresh
    /// </summary>
    public class PrintBackstageRefreshEvent : CompositePresentationEvent<bool>
    {
    }
}

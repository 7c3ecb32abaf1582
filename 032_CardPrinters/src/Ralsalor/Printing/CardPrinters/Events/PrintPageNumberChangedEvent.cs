using Ralsalor.Core.Events;

namespace Ralsalor.Printing.CardPrinters.Events
{
    /// <summary>
    /// Carries whether page numbers are printed on the cards.
    /// </summary>
    public class PrintPageNumberChangedEvent : CompositePresentationEvent<bool>
    {
    }
}

/*
 * Declares a composite presentation event whose payload is a string.
 */
using Ralsalor.Core.Events;

namespace Ralsalor.Printing.Spooling.Events;

public class PageHeaderContentChangedEvent : CompositePresentationEvent<string>
{
}

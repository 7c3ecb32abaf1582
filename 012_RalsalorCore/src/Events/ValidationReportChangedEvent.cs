/*
 * Pub-sub event whose payload is an IValidationReport.
 */
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class ValidationReportChangedEvent : CompositePresentationEvent<IValidationReport>
    {

    }
}

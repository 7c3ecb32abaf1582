/*
 * Event type carrying the connection data of a project, raised once that project has been opened.
 */
using System.Diagnostics.CodeAnalysis;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Core.Events;

namespace Ralsalor.Business.Events
{
    [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
    public class ProjectOpenedEvent : CompositePresentationEvent<IConnectionData>
    {
    }
}

/*
 * Pub-sub event whose payload is an Exception instance.
 */
using System;
using Prism.Events;

namespace Ralsalor.Core.Events
{
    public class ReportExceptionEvent : CompositePresentationEvent<Exception>
    {

    }
}

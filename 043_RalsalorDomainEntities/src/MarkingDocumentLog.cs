/*
 * Log entry for a marking document, recording the user, the machine, the creation time and the
 * action taken.
 */
using System;

namespace Ralsalor.Domain.Entities
{
    public class MarkingDocumentLog : IMarkingDocumentLog
    {
        public long Id { get; set; }

        public string UserName { get; set; }

        public string MachineName { get; set; }

        public DateTime CreationDate { get; set; }

        public LogAction Description { get; set; }

        public IMarkingDocument Document { get; set; }
    }
}

/*
 * Records an action on a marking document: the user and machine names, the creation time, and a
 * LogAction stored under the name Description.
 */
using System;

namespace Ralsalor.Domain.Entities
{
    public interface IMarkingDocumentLog
    {
        long Id { get; set; }
        string UserName { get; set; }
        string MachineName { get; set; }
        DateTime CreationDate { get; set; }
        LogAction Description { get; set; }

        IMarkingDocument Document { get; set; }
    }

    public enum LogAction
    {
        Created,
        Duplicated,
        Saved,
        Printed
    }
}

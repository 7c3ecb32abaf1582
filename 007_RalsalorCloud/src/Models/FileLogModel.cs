/*
 * One logged action on a file: the user, machine and marking document involved, a numeric creation
 * timestamp and the action.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ralsalor.Cloud.Models
{
    public class FileLogModel
    {
        public string UserId { get; set; }

        public string MachineName { get; set; }

        public int MarkingDocumentId { get; set; }

        public long CreationDate { get; set; }

        public LogAction Action { get; set; }
    }
}

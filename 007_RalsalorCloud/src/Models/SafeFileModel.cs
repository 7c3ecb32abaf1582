/*
 * Holds a URL with its file logs; a new instance starts with an empty log list rather than null.
 */
using System.Collections.Generic;

namespace Ralsalor.Cloud.Models
{
    public class SafeFileModel
    {
        public SafeFileModel()
        {
            Logs = new List<FileLogModel>();
        }

        public string SafeUrl { get; set; }
        public List<FileLogModel> Logs { get; set; }
    }
}

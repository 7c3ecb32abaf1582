/*
 * Records a file by its name and folder plus when it was opened, and is serializable with
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace Ralsalor.Database.Core.Files
{
    public class RecentFile : IRecentFile
    {
        public string Name { get; set; }
        public string Directory { get; set; }

        /// <summary>
        /// Not stored; it is rebuilt from Directory and Name joined by a backslash, e.g. C:\Docs
        /// and a.marksln give C:\Docs\a.marksln.
        /// </summary>
        [JsonIgnore]
        public string FullName => Directory + "\\" + Name;

        public DateTime LastOpened { get; set; }

        public RecentFile() { }

        public RecentFile(string fileName)
        {
            var fi = new FileInfo(fileName);
            Name = fi.Name;
            Directory = fi.DirectoryName;
            LastOpened = DateTime.Now;
        }
    }
}

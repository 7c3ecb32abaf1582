using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Ralsalor.CompositePresentation.Services
{
    /// <summary>
    /// Reads and writes the license file so that an interrupted write never leaves it half
    /// written: a new file is written beside it and then takes its place, the previous file being
    /// kept as the backup, which is read when the file itself is missing or unreadable.
    /// </summary>
    public static class LicenseFileStorage
    {
        private const string BackupExtension = ".bak";
        private const string TemporaryExtension = ".tmp";

        public static string GetBackupPath(string path)
        {
            return path + BackupExtension;
        }

        public static XDocument Load(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    return XDocument.Load(path);
                }
                catch (XmlException)
                {
                    // A damaged file is read from its backup below.
                }
            }

            return XDocument.Load(GetBackupPath(path));
        }

        public static void SaveAtomically(XDocument document, string path)
        {
            var temporaryPath = path + TemporaryExtension;
            using (var stream = new FileStream(temporaryPath, FileMode.Create, FileAccess.Write, FileShare.None, 1024, FileOptions.WriteThrough))
            using (var writer = XmlWriter.Create(stream))
            {
                document.Save(writer);
            }

            if (File.Exists(path))
            {
                File.Replace(temporaryPath, path, GetBackupPath(path));
            }
            else
            {
                File.Move(temporaryPath, path);
            }
        }
    }
}

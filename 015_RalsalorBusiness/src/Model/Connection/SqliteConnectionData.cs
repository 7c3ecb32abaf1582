/*
 * Holds the settings for a Sqlite connection: a file path from the constructor, a read-only flag
 * that starts false, and a Stream that stays null until assigned.
 */
using System.IO;

namespace Ralsalor.Business.Model.Connection
{
    /// <summary>
    /// Represents sqlite connection data;
    /// </summary>
    public class SqliteConnectionData : IConnectionData
    {
        private readonly ConnectionType _type;
        private string _path;
        private Stream _stream;
        private bool _isReadonly;

        public SqliteConnectionData(string path)
        {
            // The field is readonly, so each instance reports Sqlite for its lifetime.
            _type = ConnectionType.Sqlite;
            FilePath = path;
            IsReadonly = false;
        }

        public ConnectionType Type => _type;
        public string FilePath { get => _path; set => _path = value; }
        public Stream Lock { get => _stream; set => _stream = value; }
        public bool IsReadonly { get => _isReadonly; set => _isReadonly = value; }
    }
}

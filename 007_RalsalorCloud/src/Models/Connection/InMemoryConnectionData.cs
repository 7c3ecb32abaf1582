/*
 * Marks a connection as InMemory. The base constructor sets Cloud first and this one then
 * overwrites Type; the id constructor makes it writable with the same temp JSON path.
 */
using System;
using System.IO;
using Ralsalor.Business.Model.Connection;

namespace Ralsalor.Cloud.Models.Connection
{
    public class InMemoryConnectionData : CloudConnectionData, IConnectionData
    {
        public InMemoryConnectionData()
        {
            Type = ConnectionType.InMemory;
        }

        public InMemoryConnectionData(string fileId) : this()
        {
            FileId = fileId;
            IsReadonly = false;
            FilePath = Path.Combine(Path.GetTempPath(), fileId + ".json");
        }
    }
}

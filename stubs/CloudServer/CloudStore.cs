// Stand-in for the cloud server's storage: the files' metadata, logs and shares in index.json,
// the company users in users.json and each file's current version as GZip bytes in files/, all
// under the given folder; edit locks are kept in memory and lapse 30 seconds after the last ping.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace CloudServer
{
    internal class CloudUser
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
    }

    internal class StoredFile
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public string Owner { get; set; }
        public string VersionId { get; set; }
        public string Key { get; set; }
        public DateTime Modified { get; set; }
        public long CompressedSize { get; set; }
        public Dictionary<string, int> Shares { get; set; } = new Dictionary<string, int>();
        public List<LogEntry> Logs { get; set; } = new List<LogEntry>();
    }

    /// <summary>
    /// CreationDate holds UTC ticks; Action 0 is Created, 1 is Saved.
    /// </summary>
    internal class LogEntry
    {
        public string UserId { get; set; }
        public string MachineName { get; set; }
        public int MarkingDocumentId { get; set; }
        public long CreationDate { get; set; }
        public int Action { get; set; }
    }

    internal class FileLock
    {
        public string Id { get; set; }
        public string FileId { get; set; }
        public string UserId { get; set; }
        public DateTime ValidBefore { get; set; }
    }

    internal class Reply
    {
        public HttpStatusCode Status { get; private set; }
        public object Content { get; private set; }
        public string Error { get; private set; }

        public static Reply Ok(object content) => new Reply { Status = HttpStatusCode.OK, Content = content };
        public static Reply Refused(string error) => new Reply { Status = HttpStatusCode.OK, Error = error };
        public static Reply Failed(HttpStatusCode status, string error) => new Reply { Status = status, Error = error };
    }

    internal class CloudStore
    {
        private const int ReadRights = 1;
        private const int WriteRights = 3;
        private const long StorageSize = 100L * 1024 * 1024;
        private static readonly TimeSpan LockLifetime = TimeSpan.FromSeconds(30);

        private readonly string _folder;
        private readonly List<StoredFile> _files;
        private readonly List<FileLock> _locks = new List<FileLock>();

        public CloudStore(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(Path.Combine(folder, "files"));
            _files = Load<List<StoredFile>>("index.json") ?? new List<StoredFile>();
            Users = Load<List<CloudUser>>("users.json") ?? new List<CloudUser>();
        }

        public List<CloudUser> Users { get; }

        public void AddUser(CloudUser user)
        {
            if (Users.All(known => known.Id != user.Id))
            {
                Users.Add(user);
                Save();
            }
        }

        public object GetStorageInfo(string userId) => new
        {
            StorageSize,
            UsedStorageSize = _files.Where(file => file.Owner == userId).Sum(file => file.CompressedSize)
        };

        public object ListFiles(string userId) => _files.Where(file => AccessOf(file, userId) > 0).Select(file => new
        {
            file.Id,
            file.FileName,
            Access = AccessOf(file, userId),
            file.Owner,
            file.VersionId,
            file.Modified,
            IsOwned = file.Owner == userId,
            IsShared = file.Shares.Count > 0
        }).ToList();

        public Reply OpenFile(string userId, string id, string baseUrl)
        {
            var file = Find(id);
            var refusal = Check(file, userId, ReadRights);
            if (refusal != null)
            {
                return refusal;
            }
            var safeUrl = $"{baseUrl}/Cloud/download?id={Uri.EscapeDataString(file.Id)}&key={file.Key}";
            return Reply.Ok(new { SafeUrl = safeUrl, file.Logs });
        }

        public byte[] Download(string id, string key)
        {
            var file = Find(id);
            return file != null && file.Key == key ? File.ReadAllBytes(ContentPath(file)) : null;
        }

        /// <summary>
        /// A null id makes a new file owned by the caller; otherwise the caller needs write rights
        /// and no one else may hold the file's lock. Each save is a new version with new logs.
        /// </summary>
        public Reply SaveFile(string userId, string id, Dictionary<string, List<byte[]>> form)
        {
            if (!form.TryGetValue("formFile", out var content))
            {
                return Reply.Failed(HttpStatusCode.BadRequest, "No file was sent.");
            }

            StoredFile file;
            int action;
            if (id == null)
            {
                file = new StoredFile { Id = NewId(), Owner = userId };
                _files.Add(file);
                action = 0;
            }
            else
            {
                file = Find(id);
                var refusal = Check(file, userId, WriteRights);
                if (refusal != null)
                {
                    return refusal;
                }
                if (ValidLocks(file.Id).Any(fileLock => fileLock.UserId != userId))
                {
                    return Reply.Refused("The file is being edited by another user.");
                }
                action = 1;
            }

            long.TryParse(Field(form, "compressedSize"), out var compressedSize);
            file.FileName = Field(form, "fileName");
            file.VersionId = NewId();
            file.Key = NewId();
            file.Modified = DateTime.UtcNow;
            file.CompressedSize = compressedSize;
            using (var output = File.Create(ContentPath(file)))
            using (var gzip = new GZipStream(output, CompressionMode.Compress))
            {
                gzip.Write(content[0], 0, content[0].Length);
            }

            var machineName = Field(form, "machineName");
            foreach (var documentId in form.TryGetValue("markingDocumentIds", out var ids) ? ids : new List<byte[]>())
            {
                file.Logs.Add(new LogEntry
                {
                    UserId = userId,
                    MachineName = machineName,
                    MarkingDocumentId = int.Parse(Encoding.UTF8.GetString(documentId)),
                    CreationDate = DateTime.UtcNow.Ticks,
                    Action = action
                });
            }
            Save();
            return Reply.Ok(new { FileId = file.Id, file.VersionId });
        }

        public Reply DeleteFile(string userId, string id)
        {
            var file = Find(id);
            var refusal = CheckOwner(file, userId);
            if (refusal != null)
            {
                return refusal;
            }
            _files.Remove(file);
            _locks.RemoveAll(fileLock => fileLock.FileId == file.Id);
            File.Delete(ContentPath(file));
            Save();
            return Reply.Ok(true);
        }

        public Reply GetFileInfo(string userId, string id)
        {
            var file = Find(id);
            return Check(file, userId, ReadRights)
                   ?? Reply.Ok(new { file.Id, file.FileName, file.VersionId, Access = AccessOf(file, userId) });
        }

        /// <summary>
        /// The users the file is shared with and their rights; UserName holds the user's id.
        /// </summary>
        public Reply GetFileAccess(string userId, string id)
        {
            var file = Find(id);
            return Check(file, userId, ReadRights)
                   ?? Reply.Ok(file.Shares.Select(share => new { UserName = share.Key, Rights = share.Value }).ToList());
        }

        public Reply Share(string userId, string fileId, string targetUserId, int rights)
        {
            var file = Find(fileId);
            var refusal = CheckOwner(file, userId);
            if (refusal != null)
            {
                return refusal;
            }
            if (rights != ReadRights && rights != WriteRights || string.IsNullOrEmpty(targetUserId) || targetUserId == file.Owner)
            {
                return Reply.Refused("The file cannot be shared that way.");
            }
            file.Shares[targetUserId] = rights;
            Save();
            return Reply.Ok(true);
        }

        public Reply Unshare(string userId, string fileId, string targetUserId)
        {
            var file = Find(fileId);
            var refusal = CheckOwner(file, userId);
            if (refusal != null)
            {
                return refusal;
            }
            file.Shares.Remove(targetUserId ?? string.Empty);
            Save();
            return Reply.Ok(true);
        }

        /// <summary>
        /// Only the current version can be locked. A valid lock of another user gives no content;
        /// the caller's own older lock on the file is replaced.
        /// </summary>
        public Reply CreateLock(string userId, string fileId, string versionId)
        {
            var file = Find(fileId);
            var refusal = Check(file, userId, ReadRights);
            if (refusal != null)
            {
                return refusal;
            }
            if (file.VersionId != versionId)
            {
                return Reply.Refused("A newer version of the file has been saved.");
            }
            if (ValidLocks(file.Id).Any(fileLock => fileLock.UserId != userId))
            {
                return Reply.Ok(null);
            }

            _locks.RemoveAll(fileLock => fileLock.FileId == file.Id);
            var newLock = new FileLock { Id = NewId(), FileId = file.Id, UserId = userId, ValidBefore = DateTime.UtcNow + LockLifetime };
            _locks.Add(newLock);
            return Reply.Ok(newLock);
        }

        public Reply Ping(string userId, string fileId)
        {
            var fileLock = ValidLocks(fileId).FirstOrDefault(held => held.UserId == userId);
            if (fileLock == null)
            {
                return Reply.Refused("The file is not locked by this user.");
            }
            fileLock.ValidBefore = DateTime.UtcNow + LockLifetime;
            return Reply.Ok(true);
        }

        public Reply DeleteLock(string userId, string lockId)
        {
            _locks.RemoveAll(fileLock => fileLock.Id == lockId && fileLock.UserId == userId);
            return Reply.Ok(true);
        }

        /// <summary>
        /// Locks of this file that have not lapsed.
        /// </summary>
        public IEnumerable<FileLock> ValidLocks(string fileId)
        {
            return _locks.Where(fileLock => fileLock.FileId == fileId && fileLock.ValidBefore > DateTime.UtcNow);
        }

        private static int AccessOf(StoredFile file, string userId)
        {
            if (file.Owner == userId)
            {
                return WriteRights;
            }
            return file.Shares.TryGetValue(userId, out var rights) ? rights : 0;
        }

        private static Reply Check(StoredFile file, string userId, int needed)
        {
            if (file == null)
            {
                return Reply.Failed(HttpStatusCode.NotFound, "No such file.");
            }
            return (AccessOf(file, userId) & needed) == needed ? null : Reply.Failed(HttpStatusCode.Forbidden, "No access to the file.");
        }

        private static Reply CheckOwner(StoredFile file, string userId)
        {
            if (file == null)
            {
                return Reply.Failed(HttpStatusCode.NotFound, "No such file.");
            }
            return file.Owner == userId ? null : Reply.Failed(HttpStatusCode.Forbidden, "Only the owner can do this.");
        }

        private StoredFile Find(string id) => _files.FirstOrDefault(file => file.Id == id);

        private string ContentPath(StoredFile file) => Path.Combine(_folder, "files", file.Id + ".gz");

        private static string Field(Dictionary<string, List<byte[]>> form, string name)
        {
            return form.TryGetValue(name, out var values) ? Encoding.UTF8.GetString(values[0]) : null;
        }

        private static string NewId() => Guid.NewGuid().ToString("N");

        private T Load<T>(string name) where T : class
        {
            var path = Path.Combine(_folder, name);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
        }

        private void Save()
        {
            File.WriteAllText(Path.Combine(_folder, "index.json"), JsonConvert.SerializeObject(_files, Formatting.Indented));
            File.WriteAllText(Path.Combine(_folder, "users.json"), JsonConvert.SerializeObject(Users, Formatting.Indented));
        }
    }
}

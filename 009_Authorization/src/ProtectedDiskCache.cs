/*
 * Stores cache entries as JSON encrypted with DPAPI at machine scope, one file per key, under a
 * folder derived from the common application data path. Each file name is the hex SHA-256 of the
 * key plus a fixed suffix, which is also the pattern TrimOldFiles recognises when pruning. Reads
 * and writes run under one lock per instance. Writes go to a temporary file first, then replace or
 * move onto the target, after which files beyond the retention limit are deleted, oldest by
 * FileTimestampComparer first. Files that cannot be read, decrypted or deserialized are deleted on
 * read and yield null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Wrappers;

/// <summary>Refresh tokeneket tárol DPAPI-val védett fájlokban a közös alkalmazásadat-mappában.</summary>
internal sealed class ProtectedDiskCache : IKeyValueStore
{
    /// <summary>A beolvasható tárolt fájl maximális mérete bájtban.</summary>
    private const int MaxFileSize = 65536;
    /// <summary>A mappában megtartott tokenfájlok maximális száma.</summary>
    private const int MaxRetainedFiles = 512;
    /// <summary>
    /// Extra entropy passed to both Protect and Unprotect; data written with one value cannot be
    /// unprotected with another.
    /// </summary>
    private static readonly byte[] Entropy = Encoding.UTF8.GetBytes("RALSALOR_DEVICE_AUTHORITY_REFRESH_TOKEN_DPAPI_V1");
    /// <summary>
    /// Serializes GetValue, SetValue and ContainsKey within this instance only; separate instances
    /// or processes are not coordinated by it.
    /// </summary>
    private readonly object syncRoot = new object();
    private readonly ILocalStorageWrapper storage;
    private readonly ISerializer serializer;
    private readonly string cacheFolder;

    /// <summary>Inicializálja a tárolót és meghatározza a tárolási mappát.</summary>
    internal ProtectedDiskCache(IDefaultSettingsWrapper defaultSettings, ILocalStorageWrapper localStorage, ISerializer cacheSerializer)
    {
        if (defaultSettings == null) throw new System.ArgumentNullException("defaultSettingsWrapper."); storage = localStorage ?? throw new System.ArgumentNullException("localStorage."); serializer = cacheSerializer ?? throw new System.ArgumentNullException("serializer.");
        // The folder is resolved once here, so later changes to CommonFolder do not move the cache
        // for this instance.
        cacheFolder = ResolveFolder(defaultSettings.CommonFolder);
    }
    /// <summary>Beolvassa és visszafejti a kulcshoz tárolt bejegyzést; hiba esetén törli a fájlt és null-t ad.</summary>
    public CacheEntry GetValue(string key)
    {
        lock (syncRoot)
        {
            string path = GetFilePath(key);
            try
            {
                // A missing file is a plain miss and is not treated as an error.
                if (!storage.File.Exists(path)) return null;
                byte[] data;
                // Files of zero length or over 65536 bytes are deleted without reading. Read may
                // return fewer bytes than asked, so the loop continues until the buffer is full. A
                // zero-byte read before then means the file shrank, and it is deleted.
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete)) { if (stream.Length <= 0L || stream.Length > MaxFileSize) { TryDelete(path); return null; } data = new byte[(int)stream.Length]; int offset = 0; while (offset < data.Length) { int read = stream.Read(data, offset, data.Length - offset); if (read == 0) { TryDelete(path); return null; } offset += read; } }
                // Decryption uses the same entropy and LocalMachine scope as SetValue.
                return serializer.Deserialize<CacheEntry>(Encoding.UTF8.GetString(ProtectedData.Unprotect(data, Entropy, DataProtectionScope.LocalMachine)));
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is CryptographicException || ex is JsonException) { TryDelete(path); return null; }
        }
    }
    /// <summary>Atomikusan írja a DPAPI-val védett bejegyzést, majd takarítja a régi fájlokat.</summary>
    public bool SetValue(string key, CacheEntry entry)
    {
        if (entry == null) throw new System.ArgumentNullException("token.");
        lock (syncRoot)
        {
            string tempPath = null;
            try
            {
                // The temporary name appends a fresh GUID to the target path, so concurrent
                // writers never share a temp file and CreateNew below cannot collide.
                storage.Directory.CreateDirectory(cacheFolder); string path = GetFilePath(key); tempPath = string.Format("{0}.tmp-{1:N}", path, System.Guid.NewGuid()); string json = serializer.Serialize(entry); byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(json), Entropy, DataProtectionScope.LocalMachine);
                // WriteThrough plus Flush(true) push the bytes to disk before the temp file is
                // swapped in, so the target is either the old or the new content.
                using (FileStream stream = new FileStream(tempPath, FileMode.CreateNew, FileAccess.Write, FileShare.None, 4096, FileOptions.WriteThrough)) { stream.Write(data, 0, data.Length); stream.Flush(true); }
                // File.Replace needs an existing destination, so a first write for a key uses Move
                // instead.
                if (storage.File.Exists(path)) storage.File.Replace(tempPath, path, null, true); else storage.File.Move(tempPath, path);
                // The trim result is ignored; a failed cleanup does not make the write report
                // failure.
                TrimOldFiles(cacheFolder, path, MaxRetainedFiles);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is CryptographicException) { return false; }
            finally { if (tempPath != null) TryDelete(tempPath); }
        }
    }
    /// <summary>Törli a kulcshoz tartozó fájlt.</summary>
    public bool ContainsKey(string key) { lock (syncRoot) return TryDelete(GetFilePath(key)); }
    /// <summary>
    /// Hashing the key gives a fixed 64-character uppercase hex name whatever the key contains. For
    /// example, any key yields 64 hex characters followed by ".device-authority-refresh.dpapi", the
    /// exact form IsCacheFileName accepts.
    /// </summary>
    private string GetFilePath(string key) { using (SHA256 sha = SHA256.Create()) { var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(key)); var fileName = BitConverter.ToString(hash).Replace("-", string.Empty) + ".device-authority-refresh.dpapi"; return storage.Path.Combine(cacheFolder, fileName); } }
    private string ResolveFolder(string commonFolder)
    {
        // Trailing separators are trimmed so the root can be joined with one separator and used as
        // a prefix for the containment check.
        string programData = storage.Path.GetFullPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)).TrimEnd(storage.Path.DirectorySeparatorChar, storage.Path.AltDirectorySeparatorChar);
        string root = programData + storage.Path.DirectorySeparatorChar + @"Ralsalor\Windows\DeviceAuthority";
        // A null or blank setting falls back to Common\UserVersion. Surrounding separators are
        // trimmed so that a value like "\X\" stays relative and does not replace the root in
        // Combine.
        string relative = (commonFolder ?? string.Empty).Trim(storage.Path.DirectorySeparatorChar, storage.Path.AltDirectorySeparatorChar); if (string.IsNullOrWhiteSpace(relative)) relative = storage.Path.Combine("Common", "UserVersion");
        // The full path is resolved first so ".." segments are collapsed before checking that the
        // result still starts with the root. If it does not, or the path is invalid, control falls
        // through to the default folder.
        try { string candidate = storage.Path.GetFullPath(storage.Path.Combine(root, relative, "AuthorizationRefreshTokens")); if (candidate.StartsWith(root, StringComparison.OrdinalIgnoreCase)) return candidate; } catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is System.IO.PathTooLongException) { }
        return storage.Path.Combine(root, "Common", "UserVersion", "AuthorizationRefreshTokens");
    }
    /// <summary>
    /// Returns true also when the file was already absent, so callers treat "nothing to delete" as
    /// success.
    /// </summary>
    private bool TryDelete(string path) { try { if (storage.File.Exists(path)) storage.File.Delete(path); return true; } catch (System.Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { return false; } }
    /// <summary>Törli a legrégebbi tokenfájlokat, hogy legfeljebb a megadott számú maradjon.</summary>
    internal bool TrimOldFiles(string directory, string currentFile, int keep)
    {
        // Keep counts the current file, so at least one is required.
        if (keep < 1) throw new ArgumentOutOfRangeException(nameof(keep)); string normalizedDirectory, currentPath;
        // The current file must sit directly in the directory with a cache-style name, and a
        // directory that is a reparse point is not pruned at all.
        try { normalizedDirectory = NormalizeDirectory(directory); if (!TryGetCacheFilePath(normalizedDirectory, currentFile, out currentPath) || !storage.Directory.Exists(normalizedDirectory) || (storage.File.GetAttributes(normalizedDirectory) & FileAttributes.ReparsePoint) != 0) return false; }
        catch (Exception ex) when (IsFileSystemException(ex)) { return false; }
        // Newest holds up to keep minus one other files, ordered by the comparer so Min is the
        // oldest kept.
        SortedSet<CacheFileEntry> newest = new SortedSet<CacheFileEntry>(FileTimestampComparer.Instance); int othersToKeep = keep - 1; bool allDeleted = true;
        // Each candidate either fills a free slot, displaces the current oldest kept file (which
        // is then deleted), or is deleted itself. Example with keep 3: two slots; a third, older
        // file is deleted, while a newer one evicts and deletes the older of the two kept. With
        // keep 1 there are no slots, so every other file is deleted. Per-file errors clear
        // allDeleted but the loop goes on.
        try { foreach (string file in storage.Directory.EnumerateFiles(normalizedDirectory, "*.device-authority-refresh.dpapi", SearchOption.TopDirectoryOnly)) { string path; if (!TryGetCacheFilePath(normalizedDirectory, file, out path) || string.Equals(path, currentPath, StringComparison.OrdinalIgnoreCase)) continue; DateTime lastWrite; try { FileAttributes attributes = storage.File.GetAttributes(path); if ((attributes & (FileAttributes.Directory | FileAttributes.ReparsePoint)) != 0) continue; lastWrite = storage.File.GetLastWriteTimeUtc(path); } catch (Exception ex) when (IsFileSystemException(ex)) { allDeleted = false; continue; } CacheFileEntry entry = new CacheFileEntry(path, lastWrite); if (newest.Count < othersToKeep) newest.Add(entry); else { CacheFileEntry oldest = newest.Count == 0 ? null : newest.Min; if (oldest != null && FileTimestampComparer.Instance.Compare(entry, oldest) > 0) { if (!TryDelete(oldest.ts)) allDeleted = false; newest.Remove(oldest); newest.Add(entry); } else if (!TryDelete(entry.ts)) allDeleted = false; } } }
        catch (Exception ex) when (IsFileSystemException(ex)) { return false; }
        return allDeleted;
    }
    /// <summary>
    /// A drive root such as "C:\" is left untouched, since trimming it to "C:" would change its
    /// meaning.
    /// </summary>
    private string NormalizeDirectory(string directory) { string fullPath = storage.Path.GetFullPath(directory); string root = storage.Path.GetPathRoot(fullPath); return string.Equals(fullPath, root, StringComparison.OrdinalIgnoreCase) ? fullPath : fullPath.TrimEnd(storage.Path.DirectorySeparatorChar, storage.Path.AltDirectorySeparatorChar); }
    private bool TryGetCacheFilePath(string directory, string file, out string path)
    {
        // The parent directory of the file is normalized the same way as the target directory, so
        // trailing separators or case differences do not cause a mismatch.
        path = null; try { string fullPath = storage.Path.GetFullPath(file); string parent = storage.Path.GetDirectoryName(fullPath); if (parent == null || !string.Equals(NormalizeDirectory(parent), directory, StringComparison.OrdinalIgnoreCase) || !IsCacheFileName(storage.Path.GetFileName(fullPath))) return false; path = fullPath; return true; } catch (Exception ex) when (IsFileSystemException(ex)) { return false; }
    }
    private static bool IsCacheFileName(string fileName)
    {
        // Accepts exactly 64 hexadecimal characters of either case followed by the suffix,
        // matching the names GetFilePath creates.
        if (fileName == null || fileName.Length != 64 + ".device-authority-refresh.dpapi".Length || !fileName.EndsWith(".device-authority-refresh.dpapi", StringComparison.OrdinalIgnoreCase)) return false; string hash = fileName.Substring(0, 64); foreach (char c in hash) { if ((c < '0' || c > '9') && (c < 'A' || c > 'F') && (c < 'a' || c > 'f')) return false; } return true;
    }
    private static bool IsFileSystemException(Exception ex) { return ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException || ex is System.IO.PathTooLongException || ex is System.Security.SecurityException; }
}
internal sealed class FileTimestampComparer : IComparer<CacheFileEntry> { internal static readonly FileTimestampComparer Instance = new FileTimestampComparer(); private FileTimestampComparer() { }
    /// <summary>
    /// Orders by tt first; ties are broken by ts ignoring case, so entries with equal tt values are
    /// not treated as duplicates and dropped by the SortedSet. A null entry sorts before any
    /// non-null one.
    /// </summary>
    public int Compare(CacheFileEntry left, CacheFileEntry right) { if (ReferenceEquals(left, right)) return 0; if (left == null) return -1; if (right == null) return 1; int result = left.tt.CompareTo(right.tt); return result == 0 ? StringComparer.OrdinalIgnoreCase.Compare(left.ts, right.ts) : result; } }

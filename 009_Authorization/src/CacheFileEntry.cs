using System;

/// <summary>
/// A cache file and its last write time (UTC), ordered by FileTimestampComparer when old files are
/// trimmed.
/// </summary>
internal sealed class CacheFileEntry
{
    /// <summary>Full path of the file.</summary>
    internal readonly string ts;
    /// <summary>Last write time, UTC.</summary>
    internal readonly DateTime tt;

    internal CacheFileEntry(string path, DateTime lastWriteTimeUtc)
    {
        ts = path;
        tt = lastWriteTimeUtc;
    }
}

/// <summary>
/// Declares lookup, storage and presence checks for CacheEntry values keyed by string.
/// </summary>
internal interface IKeyValueStore
{
    CacheEntry GetValue(string key);
    bool SetValue(string key, CacheEntry value);
    bool ContainsKey(string key);
}

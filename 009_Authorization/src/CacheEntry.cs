using System;

/// <summary>
/// Cached device decision, stored by ProtectedDiskCache as JSON. An ALLOW keeps its token and nonce
/// so it is validated again on every read; a refusal needs no proof and keeps none.
/// </summary>
internal sealed class CacheEntry : IExpirable
{
    public bool Allowed { get; set; }

    public string Token { get; set; }

    public string Nonce { get; set; }

    public DateTimeOffset ExpiresAt { get; set; }
}

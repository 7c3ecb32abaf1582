using System;

/// <summary>
/// A device authorization token whose signature, issuer, audience, lifetime and claims passed
/// JwtDeviceTokenValidator.
/// </summary>
internal sealed class ValidatedToken : IExpirable
{
    /// <summary>The token as received.</summary>
    internal string tw;
    /// <summary>Nonce claim.</summary>
    internal string tx;
    /// <summary>True for decision ALLOW, false for DENY.</summary>
    internal bool ty;
    /// <summary>Not before.</summary>
    internal DateTimeOffset tz;
    /// <summary>Issued at.</summary>
    internal DateTimeOffset ua;
    /// <summary>Expires.</summary>
    internal DateTimeOffset ub;

    public DateTimeOffset ExpiresAt => ub;
}

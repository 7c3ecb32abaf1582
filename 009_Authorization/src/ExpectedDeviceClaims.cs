/// <summary>
/// Device claims the caller expects in a device authorization token, compared ordinally by
/// JwtDeviceTokenValidator; also the content of the token request.
/// </summary>
internal sealed class ExpectedDeviceClaims
{
    /// <summary>Device family ("family" claim).</summary>
    internal readonly string ti;
    /// <summary>Device id ("device_id" claim).</summary>
    internal readonly string tj;
    /// <summary>Installation id ("installation_id" claim).</summary>
    internal readonly string tk;
    /// <summary>Device model ("model" claim).</summary>
    internal readonly string tl;
    /// <summary>Nonce of this request ("nonce" claim).</summary>
    internal readonly string tm;

    internal ExpectedDeviceClaims(string family, string model, string deviceId, string installationId, string nonce)
    {
        ti = family;
        tj = deviceId;
        tk = installationId;
        tl = model;
        tm = nonce;
    }
}

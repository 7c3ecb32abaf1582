/*
 * Holds the expected issuer and audience plus a kid-keyed set of signing keys, which
 * JwtDeviceTokenValidator reads. The constructor rejects a blank issuer or audience and a null key
 * set. TryGetSigningKey only returns RSA keys of at least 3072 bits, and CreateDefault builds an
 * instance with one embedded public key.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>A device authority kiadó, célközönség és aláíró kulcsok beállításai.</summary>
internal sealed class TokenValidationSettings
{
    internal const string DeviceAuthorizationAudience = "ralsalor-device-authorization";
    internal const string WindowsClientIssuer = "ralsalor-windows-client";
    private readonly IReadOnlyDictionary<string, Microsoft.IdentityModel.Tokens.SecurityKey> signingKeys;
    private readonly string issuer; private readonly string audience;

    /// <summary>Inicializálja a beállításokat; üres kiadó vagy célközönség esetén kivételt dob.</summary>
    internal TokenValidationSettings(string issuer, string audience, IReadOnlyDictionary<string, Microsoft.IdentityModel.Tokens.SecurityKey> signingKeys)
    {
        this.issuer = !string.IsNullOrWhiteSpace(issuer) ? issuer : throw new ArgumentException("Issuer is required.", nameof(issuer));
        this.audience = !string.IsNullOrWhiteSpace(audience) ? audience : throw new ArgumentException("Audience is required.", nameof(audience));
        // The key dictionary is kept as given; lookups use whatever comparer the caller built it
        // with.
        this.signingKeys = signingKeys ?? throw new ArgumentNullException(nameof(signingKeys));
    }
    internal string Issuer => issuer; internal string Audience => audience;
    /// <summary>Kulcsazonosító alapján csak legalább 3072 bites RSA kulcsot ad vissza.</summary>
    internal bool TryGetSigningKey(string keyId, out Microsoft.IdentityModel.Tokens.SecurityKey key)
    {
        // A null or empty kid, an unknown kid, a key that is not an RsaSecurityKey, or one under
        // 3072 bits all give false with key reset to null, so callers never receive a rejected
        // key.
        if (string.IsNullOrEmpty(keyId) || !signingKeys.TryGetValue(keyId, out key) || !(key is Microsoft.IdentityModel.Tokens.RsaSecurityKey) || key.KeySize < 3072) { key = null; return false; }
        return true;
    }
    /// <summary>Létrehozza az alapértelmezett beállításokat a beépített nyilvános kulccsal.</summary>
    internal static TokenValidationSettings CreateDefault()
    {
        // Ordinal comparison makes kid lookup case-sensitive and exact.
        var keys = new Dictionary<string, Microsoft.IdentityModel.Tokens.SecurityKey>(StringComparer.Ordinal);
        // The exponent and modulus come from Base64 and form a public key only, which is enough to
        // verify RS256 signatures.
        Microsoft.IdentityModel.Tokens.RsaSecurityKey key = new Microsoft.IdentityModel.Tokens.RsaSecurityKey(new RSAParameters { Exponent = Convert.FromBase64String("AQAB"), Modulus = Convert.FromBase64String("w7IwXq3WX6Hu70zGAkZV/f+4uc3nPwWzRvC9vKbUraxuKC1U85F04NnKHxetgnR1sd15M+tTrrYn0eQVCeM5b0cR3z+H0+1eUdjR+Aa5Xc+aHJACb2FLt+J0fZU7Q9gF/EoBxJcbtA6fdqiFo/e2HKYKbkd0cqGJIm0jjHuA7GT1PsK5fgayeXHRFQk1fKfMIY8Mkla3TyUwrwXNk29XJ9q/fN7i7WhXKpZ9GUSibsfHeAUFHhPSvhcb7mEcGR2da2zbi5DeNmM9NGLqxIOvjY9qxyJn72kYNI5wqtoAO0lFmB9CSdY7BtQHstLs+EFFlPaasoxvU3eUsGn6URelVE==") }) { KeyId = "ralsalor-device-authority-2026-dev-01" };
        // The entry is keyed by the KeyId set just above, so a token header kid must equal that
        // string to select this key.
        keys.Add(key.KeyId, key);
        return new TokenValidationSettings("ralsalor-device-authorization", "ralsalor-windows-client", keys);
    }
}

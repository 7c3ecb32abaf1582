/*
 * Checks a device authorization JWT in stages. It first runs cheap length and format checks, then
 * reads the header without verifying it to pick an RS256 signing key by kid. The handler then
 * validates signature, issuer, audience and lifetime, and finally the payload claims are compared
 * exactly against the expected device values. The two private helpers require each claim to appear
 * exactly once and the time claims to be numbers. Lifetime is judged against the caller's now with
 * the same one-minute skew, both in the handler callback and in the manual checks. A
 * ValidatedToken is produced only when every step passes.
 */
using System;
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using Microsoft.IdentityModel.Tokens;

/// <summary>Visszafejti és strikten validálja az issuer által kiadott device authorization tokent.</summary>
internal sealed class JwtDeviceTokenValidator
{
    private const string DecisionClaim = "decision";
    private const string FamilyClaim = "family";
    private const string ModelClaim = "model";
    private const string DeviceIdClaim = "device_id";
    private const string InstallationIdClaim = "installation_id";
    private const string NonceClaim = "nonce";
    private const string PolicyVersionClaim = "policy_version";
    private const string TokenVersion = "1";
    /// <summary>
    /// Upper bound on token length in characters, checked before any parsing so oversized input is
    /// rejected cheaply.
    /// </summary>
    private const int MaxTokenLength = 16384;
    private readonly TokenValidationSettings settings;
    /// <summary>
    /// MapInboundClaims off keeps claim types exactly as written in the payload, so the lookups by
    /// "nonce", "device_id" and the others match the raw names.
    /// </summary>
    private readonly JwtSecurityTokenHandler handler = new JwtSecurityTokenHandler { MapInboundClaims = false };

    /// <summary>Inicializálja a validátort egy kiadó-metaadat referenciával.</summary>
    internal JwtDeviceTokenValidator(TokenValidationSettings settings) { this.settings = settings ?? throw new ArgumentNullException(nameof(settings)); }

    /// <summary>Validálja a tokent; a validált claim-eket csak siker esetén adja ki.</summary>
    internal bool TryValidate(string token, ExpectedDeviceClaims expected, DateTimeOffset now, out ValidatedToken result)
    {
        result = null;
        // Rejects blank input, anything longer than 16384 characters, or text the handler cannot
        // read as a JWT, before any parsing work.
        if (string.IsNullOrWhiteSpace(token) || token.Length > MaxTokenLength || !handler.CanReadToken(token)) return false;
        JwtSecurityToken parsed; SecurityKey signingKey; SecurityToken securityToken; JwtSecurityToken validated; string decision, family, deviceId, installationId, model, nonce, policyVersion, version;
        DateTimeOffset notBefore, issuedAt, expires; bool allowed; TimeSpan maxLifetime;
        // This parse does not verify the token; it only exposes the header so the algorithm and
        // kid can choose the key before real validation.
        try { parsed = handler.ReadJwtToken(token); } catch (Exception ex) when (ex is ArgumentException || ex is SecurityTokenException) { return false; }
        // Only RS256 is accepted, and the kid must resolve through the settings to an accepted
        // key, which becomes the sole IssuerSigningKey below.
        if (!string.Equals(parsed.Header.Alg, "RS256", StringComparison.Ordinal) || !settings.TryGetSigningKey(parsed.Header.Kid, out signingKey)) return false;
        // ClockSkew nem függ a tokentől: LifetimeValidator-ban teljesen kézben tartjuk mindkét végét.
        try { handler.ValidateToken(token, new TokenValidationParameters { ClockSkew = AllowedClockSkew, IssuerSigningKey = signingKey, RequireExpirationTime = true, RequireSignedTokens = true, ValidateAudience = true, ValidateIssuer = true, ValidateIssuerSigningKey = true, ValidateLifetime = true, LifetimeValidator = (tokenNotBefore, tokenExpires, lifetimeToken, parameters) => tokenNotBefore.HasValue && tokenExpires.HasValue && tokenNotBefore.Value <= now.UtcDateTime.Add(AllowedClockSkew) && tokenExpires.Value > now.UtcDateTime, ValidAudience = settings.Audience, ValidIssuer = settings.Issuer }, out securityToken); }
        catch (Exception ex) when (ex is SecurityTokenException || ex is ArgumentException) { return false; }
        // Repeats the header and issuer checks on the verified token, and requires its kid to
        // equal the one used to pick the key and exactly one audience with an ordinal match.
        validated = securityToken as JwtSecurityToken;
        if (validated == null || !string.Equals(validated.Header.Alg, "RS256", StringComparison.Ordinal) || !string.Equals(validated.Header.Kid, parsed.Header.Kid, StringComparison.Ordinal) || !string.Equals(validated.Issuer, settings.Issuer, StringComparison.Ordinal) || validated.Audiences.Count() != 1 || !string.Equals(validated.Audiences.Single(), settings.Audience, StringComparison.Ordinal)) return false;

        // Each named claim must occur exactly once, and nbf, iat and exp must be numeric; a
        // missing or repeated claim fails the whole validation.
        if (!TryGetSingleClaim(validated, DecisionClaim, out decision) || !TryGetSingleClaim(validated, FamilyClaim, out family) || !TryGetSingleClaim(validated, DeviceIdClaim, out deviceId) || !TryGetSingleClaim(validated, InstallationIdClaim, out installationId) || !TryGetSingleClaim(validated, ModelClaim, out model) || !TryGetSingleClaim(validated, NonceClaim, out nonce) || !TryGetSingleClaim(validated, PolicyVersionClaim, out policyVersion) || !TryGetSingleClaim(validated, "ver", out version) || !TryGetTimestamp(validated, "nbf", out notBefore) || !TryGetTimestamp(validated, "iat", out issuedAt) || !TryGetTimestamp(validated, "exp", out expires)) return false;
        allowed = string.Equals(decision, "ALLOW", StringComparison.Ordinal);
        // Decision is case-sensitive: only "ALLOW" or "DENY" pass, and any other value is rejected
        // rather than treated as a denial.
        if (!allowed && !string.Equals(decision, "DENY", StringComparison.Ordinal)) return false;
        // The lifetime cap depends on the decision: an allow token may span 24 hours, a deny token
        // only 5 minutes.
        maxLifetime = allowed ? TimeSpan.FromHours(24d) : TimeSpan.FromMinutes(5d);
        // Worked example with now at 12:00 and one minute of skew: nbf and iat may be as late as
        // 12:01, exp must be after 12:00, and nbf may exceed iat by at most one minute. For an
        // ALLOW token with nbf 12:00, exp may be no later than 12:00 the next day.
        if (!string.Equals(family, expected.ti, StringComparison.Ordinal) || !string.Equals(deviceId, expected.tj, StringComparison.Ordinal) || !string.Equals(installationId, expected.tk, StringComparison.Ordinal) || !string.Equals(model, expected.tl, StringComparison.Ordinal) || !string.Equals(nonce, expected.tm, StringComparison.Ordinal) || string.IsNullOrWhiteSpace(policyVersion) || policyVersion.Length > 128 || !string.Equals(version, TokenVersion, StringComparison.Ordinal) || notBefore > now.Add(AllowedClockSkew) || issuedAt > now.Add(AllowedClockSkew) || expires <= now || issuedAt >= expires || notBefore >= expires || notBefore > issuedAt.Add(AllowedClockSkew) || expires - notBefore > maxLifetime) return false;
        // Result stays null on every failure path, since it is cleared at the start and assigned
        // only here.
        result = new ValidatedToken { tw = token, tx = nonce, ty = allowed, tz = notBefore, ua = issuedAt, ub = expires }; return true;
    }

    /// <summary>Azonosít egy stringkonvertálható claimet hiány vagy ismétlődés esetén null-ra válva.</summary>
    private static bool TryGetSingleClaim(JwtSecurityToken token, string claimType, out string value)
    {
        // Values are collected for every claim of the type, so a claim present zero times or more
        // than once yields false.
        var values = token.Claims.Where(claim => string.Equals(claim.Type, claimType, StringComparison.Ordinal)).Select(claim => claim.Value).ToList();
        value = values.Count == 1 ? values[0] : null; return value != null;
    }

    /// <summary>Beolvas egy számértékű időbélyeget; hibás típus esetén false-szal tér vissza.</summary>
    private static bool TryGetTimestamp(JwtSecurityToken token, string claimType, out DateTimeOffset value)
    {
        value = default(DateTimeOffset);
        // String-typed values are refused even when they hold digits such as "123", so only JSON
        // numbers count as timestamps.
        if (!token.Payload.TryGetValue(claimType, out object raw) || raw == null || raw is string) return false;
        // Values outside the Unix-seconds range make FromUnixTimeSeconds throw
        // ArgumentOutOfRangeException, which is caught and reported as false.
        try { long seconds = Convert.ToInt64(raw, CultureInfo.InvariantCulture); value = DateTimeOffset.FromUnixTimeSeconds(seconds); return true; }
        catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentOutOfRangeException) { return false; }
    }
    /// <summary>Engedélyezett 1 perces óraeltérés.</summary>
    private static readonly TimeSpan AllowedClockSkew = TimeSpan.FromMinutes(1d);
}

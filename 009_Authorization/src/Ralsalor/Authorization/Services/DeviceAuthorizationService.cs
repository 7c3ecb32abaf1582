using System;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Norbeza.Infrastructure.Networking.Services;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Authorization.Services
{
    /// <summary>
    /// Decides whether a device may be used, from a decision token of the device authority that
    /// must validate against the embedded public key (JwtDeviceTokenValidator). Decisions are kept
    /// in the DPAPI-protected ProtectedDiskCache: a validated token until it expires, and any other
    /// answer (a token that does not validate) as a refusal for as long as a DENY may last.
    /// </summary>
    public class DeviceAuthorizationService : IDeviceAuthorizationService
    {
        /// <summary>
        /// The longest lifetime JwtDeviceTokenValidator allows a DENY token.
        /// </summary>
        private static readonly TimeSpan RefusalLifetime = TimeSpan.FromMinutes(5d);
        private readonly ITokenRequester _tokenRequester;
        private readonly IKeyValueStore _cache;
        private readonly JwtDeviceTokenValidator _validator;
        private readonly IRalsalorIdReader _ralsalorIdReader;

        public DeviceAuthorizationService(IHttpClientService httpClientService, IApplicationSettingsWrapper applicationSettings,
            IDefaultSettingsWrapper defaultSettings, ILocalStorageWrapper localStorage, ISerializer serializer,
            IRalsalorIdReader ralsalorIdReader)
        {
            _tokenRequester = new DeviceAuthorityTokenRequester(httpClientService, applicationSettings);
            _cache = new ProtectedDiskCache(defaultSettings, localStorage, serializer);
            _validator = new JwtDeviceTokenValidator(TokenValidationSettings.CreateDefault());
            _ralsalorIdReader = ralsalorIdReader;
        }

        public async Task<bool> IsAuthorizedAsync(string family, string model, string deviceId, CancellationToken cancellationToken)
        {
            string installationId = _ralsalorIdReader.RalsalorId;
            string key = string.Join("\n", family, model, deviceId, installationId);
            DateTimeOffset now = DateTimeOffset.UtcNow;
            CacheEntry cached = _cache.GetValue(key);
            if (cached != null && cached.ExpiresAt > now)
            {
                if (!cached.Allowed)
                {
                    return false;
                }

                // A cached ALLOW counts only while its token still validates, so the cache file
                // alone can never authorize a device.
                if (_validator.TryValidate(cached.Token, new ExpectedDeviceClaims(family, model, deviceId, installationId, cached.Nonce), now, out ValidatedToken revalidated) && revalidated.ty)
                {
                    return true;
                }
            }

            var expected = new ExpectedDeviceClaims(family, model, deviceId, installationId, CreateNonce());
            string token = await _tokenRequester.RequestTokenAsync(expected, cancellationToken).ConfigureAwait(false);
            if (token == null)
            {
                return false;
            }

            now = DateTimeOffset.UtcNow;
            if (_validator.TryValidate(token, expected, now, out ValidatedToken validated))
            {
                _cache.SetValue(key, new CacheEntry { Allowed = validated.ty, Token = validated.tw, Nonce = validated.tx, ExpiresAt = validated.ub });
                return validated.ty;
            }

            _cache.SetValue(key, new CacheEntry { Allowed = false, ExpiresAt = now.Add(RefusalLifetime) });
            return false;
        }

        private static string CreateNonce()
        {
            byte[] bytes = new byte[32];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }

            return Base64UrlEncoder.Encode(bytes);
        }
    }
}

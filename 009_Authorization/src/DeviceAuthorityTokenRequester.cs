using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norbeza.Infrastructure.Networking.Services;
using Ralsalor.Business.Factories;
using Ralsalor.Core.Wrappers;

/// <summary>
/// Asks the device authority at {RemoteServerAddress}/Api/DeviceAuthorization/Token for a decision
/// token: a form POST of the expected claims, answered with the signed token as the body.
/// </summary>
internal sealed class DeviceAuthorityTokenRequester : ITokenRequester
{
    private readonly IHttpClientService httpClientService;
    private readonly IApplicationSettingsWrapper applicationSettings;

    internal DeviceAuthorityTokenRequester(IHttpClientService httpClientService, IApplicationSettingsWrapper applicationSettings)
    {
        this.httpClientService = httpClientService;
        this.applicationSettings = applicationSettings;
    }

    /// <summary>
    /// Returns null when no answer or a non-success status comes back.
    /// </summary>
    public async Task<string> RequestTokenAsync(ExpectedDeviceClaims claims, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        var requestUri = new Uri(new Uri(applicationSettings.RemoteServerAddress), "Api/DeviceAuthorization/Token");
        var content = new[]
        {
            new KeyValuePair<string, string>("family", claims.ti),
            new KeyValuePair<string, string>("model", claims.tl),
            new KeyValuePair<string, string>("device_id", claims.tj),
            new KeyValuePair<string, string>("installation_id", claims.tk),
            new KeyValuePair<string, string>("nonce", claims.tm)
        };
        var request = httpClientService.PostAsync(requestUri, content, UserAgentStaticFactory.UserAgent);
        // The HTTP service takes no token, so cancellation stops the wait rather than the request.
        await Task.WhenAny(request, Task.Delay(Timeout.Infinite, cancellationToken)).ConfigureAwait(false);
        cancellationToken.ThrowIfCancellationRequested();
        var response = await request.ConfigureAwait(false);
        if (response == null || !response.IsSuccessStatusCode)
        {
            return null;
        }

        return (await response.Content.ReadAsStringAsync().ConfigureAwait(false)).Trim();
    }
}

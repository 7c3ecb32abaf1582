/*
 * Sends a single form POST with a format tag, the program version, an id with checksum and a key
 * built from a char array to a server URL read from application settings. Bounce queues the upload
 * as fire-and-forget work, and the done callback then sets a flag that makes every later Bounce
 * call return at once, whether or not the upload succeeded, because TaskFactoryWrapper runs the
 * done callback in a finally block.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;

internal class Bouncer : IBouncer
{
    private const string BouncerFormatParameter = "format";
    private const string BouncerFormatType = "default";
    private const string BouncerVersionParameter = "version";
    private const string BouncerIdParameter = "id";
    private const string BouncerParameter = "key";
    private const string BouncerRequestMethod = "POST";

    private readonly ITaskFactoryWrapper taskFactoryWrapper;
    private readonly IRalsalorIdReader ralsalorIdReader;
    private readonly IRalsalorVersionService ralsalorVersion;
    private readonly IApplicationSettingsWrapper settingsWrapper;
    private readonly char[] id;
    private readonly Func<WebClient> _webClientProvider;
    /// <summary>
    /// Set by the done callback once an upload attempt ends; from then on Bounce does nothing.
    /// </summary>
    private bool isCompromised;
    /// <summary>
    /// True while an upload is queued or running, so repeated Bounce calls do not start a second
    /// one.
    /// </summary>
    private bool _isBouncing;

    public Bouncer(ITaskFactoryWrapper taskFactoryWrapper, IRalsalorIdReader ralsalorIdReader, IRalsalorVersionService ralsalorVersion, IApplicationSettingsWrapper settingsWrapper, char[] id, Func<WebClient> webClientProvider)
    {
        this.taskFactoryWrapper = taskFactoryWrapper;
        this.ralsalorIdReader = ralsalorIdReader;
        this.ralsalorVersion = ralsalorVersion;
        this.settingsWrapper = settingsWrapper;
        _webClientProvider = webClientProvider;
        this.id = id;

        this.isCompromised = false;
    }

    public void Bounce()
    {
        if (this.isCompromised || this._isBouncing)
        {
            return;
        }

        this._isBouncing = true;
        this.taskFactoryWrapper.CreateFireAndForget(GenerateBounce, PublishBouncingDone);
    }

    private void GenerateBounce()
    {
        // A new WebClient is taken for each upload and disposed when the using block ends.
        using (WebClient webClient = _webClientProvider())
        {
            var parameters = new NameValueCollection
            {
                [BouncerFormatParameter] = BouncerFormatType,
                [BouncerVersionParameter] = ralsalorVersion.Version,
                [BouncerIdParameter] = ralsalorIdReader.RalsalorIdWithChecksum,
                [BouncerParameter] = new string(id)
            };

            webClient.UploadValues(settingsWrapper.BouncerServerUrl, BouncerRequestMethod, parameters);
        }
    }

    private void PublishBouncingDone()
    {
        this.isCompromised = true;
        this._isBouncing = false;
    }
}

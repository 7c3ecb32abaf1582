/*
 * Checks whether the remote server answers by downloading the update-description page for the
 * configured update branch on a background task. It stores success or failure in
 * IsServerConnected, so callers should await CheckServerConnection before reading that flag.
 */
using System;
using System.Threading.Tasks;
using Ralsalor.Core.Wrappers;
using Ralsalor.Core.Services;

namespace Ralsalor.CompositePresentation.Services;

public class RalsalorServerConnectionChecker : IRalsalorServerConnectionChecker, IRalsalorServerConnectionService
{
    private readonly Func<IWebClientWrapper> createWebClientWrapper;
    private readonly ISettingsWrapper settingsWrapper;

    public RalsalorServerConnectionChecker(Func<IWebClientWrapper> createWebClientWrapper, ISettingsWrapper settingsWrapper)
    {
        this.createWebClientWrapper = createWebClientWrapper;
        this.settingsWrapper = settingsWrapper;
    }

    public async Task CheckServerConnection()
    {
        // Runs the blocking download on the thread pool so the caller's thread is not held while
        // the request waits.
        await Task.Run(CheckServerConnectionInternal);
    }

    private string CreateUpdateDescriptionLink(string publicationIdentifier)
    {
        return $"{settingsWrapper.Application.RemoteServerAddress}/Home/PublicationUpdateDescription/?Identifier={publicationIdentifier}";
    }

    public bool IsServerConnected { get; private set; }
    private void CheckServerConnectionInternal()
    {
        try
        {
            var updateDescriptionLink = CreateUpdateDescriptionLink(settingsWrapper.Default.UpdateBranch);
            // A new client is made from the factory for each check and disposed when the request
            // ends.
            using (var webClient = createWebClientWrapper())
            {
                webClient.DownloadString(updateDescriptionLink);
                IsServerConnected = true;
            }
        }
        catch (Exception)//webClient.DownloadString error is exception
        {
            // Any failure, including building the address, reports the server as unreachable.
            IsServerConnected = false;
        }
    }
}

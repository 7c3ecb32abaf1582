/*
 * Checks RalsalorServerConnectionChecker against a local HTTP server. The server counts as
 * connected when it answers the update description request for the default branch, and as not
 * connected when nothing listens on the port.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ralsalor.CompositePresentation.Services;
using Ralsalor.Core.Wrappers;
using Xunit;

namespace Ralsalor.Tests.P038
{
    public class RalsalorServerConnectionCheckerTests
    {
        private static async Task<bool> IsConnected(string remoteServerAddress)
        {
            // Only the server address comes from RemoteServerSettings; the default settings
            // wrapper supplies the remaining values.
            var settings = new SettingsWrapper(new RemoteServerSettings(remoteServerAddress), new DefaultSettingsWrapper());
            var checker = new RalsalorServerConnectionChecker(() => new WebClientWrapper(), settings);

            await checker.CheckServerConnection();
            return checker.IsServerConnected;
        }

        [Fact]
        public async Task TheServerAnsweringTheUpdateDescriptionIsConnected()
        {
            var branch = new DefaultSettingsWrapper().UpdateBranch;
            // The key must equal the request's path and query exactly, so the branch has to be the
            // one the default settings give the checker.
            var content = new Dictionary<string, string> { ["/Home/PublicationUpdateDescription/?Identifier=" + branch] = "notes" };
            using (var server = new RemoteServerDouble(content))
            {
                Assert.True(await IsConnected(server.Address));
            }
        }

        [Fact]
        public async Task AServerThatIsDownIsNotConnected()
        {
            // FreePort returns a port that was released a moment ago, so nothing answers there.
            Assert.False(await IsConnected("http://127.0.0.1:" + RemoteServerDouble.FreePort()));
        }
    }
}

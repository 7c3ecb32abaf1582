/*
 * Downloads the text at an address behind IWebClientWrapper, so callers can substitute the
 * download.
 */
using System.Net;
using Ralsalor.Core.Registry;
namespace Ralsalor.CompositePresentation.Registry {
    public class WebClientWrapper : IWebClientWrapper {
        public string DownloadString(string address) {
            // A new WebClient is created and disposed on every call, so nothing is shared between
            // calls.
            using (WebClient webClient = new WebClient()) {
                return webClient.DownloadString(address);
            }
        }
    }
}

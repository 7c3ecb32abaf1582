/*
 * Supplies a fixed OIDC client id and scope; both getters return constants.
 */
using Ralsalor.Core.Models;

namespace Ralsalor.CompositePresentation.Models
{
    public class ApplicationOidcClientOptions : IApplicationOidcClientOptions
    {
        public string ClientId { get => "pmrkapp";  }
        public string Scope { get => "roles pmrk.api.default";  }
    }
}

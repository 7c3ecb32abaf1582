/*
 * Returns the public RSA key stored as an XML string in the resources.
 */
using Ralsalor.Ribbon.License.Properties;

namespace Ralsalor.Ribbon.License
{
    public class RsaPublicService : IRsaPublicService
    {
        public string GetPublicKey() => Resources.RsaAsPublicXmlString;
    }
}

using System;
using System.Security.Cryptography;
using System.Text;
using Ralsalor.Ribbon.License;

/// <summary>
/// Checks an RSA signature (PKCS#1, SHA-256) made over the UTF-8 bytes of the signed text against
/// the public key from IRsaPublicService. A signature that is no Base64 text fails.
/// </summary>
internal class MarkerCommandService : IMarkerCommandService
{
    private readonly IRsaPublicService rsaPublicService;

    public MarkerCommandService(IRsaPublicService rsaPublicService)
    {
        this.rsaPublicService = rsaPublicService;
    }

    public bool Verify(string signature, string signedText)
    {
        byte[] signatureBytes;
        try
        {
            signatureBytes = Convert.FromBase64String(signature);
        }
        catch (FormatException)
        {
            return false;
        }

        using (var rsa = new RSACryptoServiceProvider())
        {
            rsa.FromXmlString(rsaPublicService.GetPublicKey());
            return rsa.VerifyData(Encoding.UTF8.GetBytes(signedText), CryptoConfig.MapNameToOID("SHA256"), signatureBytes);
        }
    }
}

/// <summary>
/// Verifies a signature (Base64) over a text with the public key of the licence issuer.
/// </summary>
internal interface IMarkerCommandService
{
    bool Verify(string signature, string signedText);
}

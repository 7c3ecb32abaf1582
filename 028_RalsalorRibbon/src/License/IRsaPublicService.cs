namespace Ralsalor.Ribbon.License
{
    /// <summary>
    /// Gives the public key (RSA key XML) that licence signatures are checked with.
    /// </summary>
    public interface IRsaPublicService
    {
        string GetPublicKey();
    }
}

namespace Ralsalor.Ribbon.License.Properties
{
    /// <summary>
    /// Resources of the licence check. The program's own public key is not in the sources. The key
    /// below is a freshly generated 2048-bit RSA public key whose private key was never kept, so
    /// no signature can ever verify against it and no activation key is valid.
    /// </summary>
    internal static class Resources
    {
        internal const string RsaAsPublicXmlString =
            "<RSAKeyValue><Modulus>3D7INdZTcQONGnEnnUAZlJV/Su9b67LYxSQwfhfyyVCcPmBYANRRX05IxigrW++aD5mxJ7AthFwM3fB7KnCYVrtdDcmSsTmQEOdhjZDLHvP9Yuj1qsgzjsXSMFECzNOoH9h8nn+e0Tz8sQKE3yCqpcjvJVXPa/NrI4FgFAa9Ss9rCbHD0NinUDDc7wivOCUkzKmPTUOnVAuVzxKcaVNMtDJ/qS332u0nkIPVWetcCuE80C4MgDgn8aqIaRpkBwog3bqDmnilWaMfYs8J8ezv/QUi0FIlL1A5LMfbcmbhmlHeR42HgZ7++1E3+P4c+jCZ8nwmRdN8zXGE3i71Yhrbuw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    }
}

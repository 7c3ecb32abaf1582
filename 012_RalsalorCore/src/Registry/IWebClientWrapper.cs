/*
 * Abstracts downloading the text found at an address as a string.
 */
namespace Ralsalor.Core.Registry
{
    public interface IWebClientWrapper
    {
        string DownloadString(string address);
    }
}

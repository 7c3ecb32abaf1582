namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// Watches, in the background, that the licence the printing was started with stays in force.
    /// </summary>
    public interface ILicenseServer
    {
        /// <summary>
        /// The interval is the pause in milliseconds between two checks.
        /// </summary>
        void Run(int interval);
    }
}

namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// Looks for printers and their status in the background and publishes DevicesStatusEvent.
    /// </summary>
    public interface IPrinterStatusMonitorServer
    {
        /// <summary>
        /// The interval is the pause in milliseconds between two searches.
        /// </summary>
        void Run(int interval);

        void Shutdown();
    }
}

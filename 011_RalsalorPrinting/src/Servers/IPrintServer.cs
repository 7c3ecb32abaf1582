namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// Queues print requests per device and lets the device's processor print them in the
    /// background.
    /// </summary>
    public interface IPrintServer
    {
        object Locker { get; }

        /// <summary>
        /// Both values are milliseconds: the pause between passes and how long done tasks stay
        /// listed.
        /// </summary>
        void Run(int printingInterval, int doneTimeOut);

        void Shutdown();
    }
}

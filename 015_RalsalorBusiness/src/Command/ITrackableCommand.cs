namespace Ralsalor.Business.Command {
    /// <summary>
    /// Trackable command interface.
    /// </summary>
    public interface ITrackableCommand
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        void Execute();

        /// <summary>
        /// Undoes this instance.
        /// </summary>
        void Undo();
    }
}

namespace Ralsalor.Business.Command {
    using Core.ViewModels.MarkerComponents;

    /// <summary>
    /// Fixed command interface.
    /// </summary>
    public interface ISetFixedTextCommand:ITrackableCommand
    {
        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="componentViewModel">The component view model.</param>
        /// <param name="fixed">if set to <c>true</c> [@fixed].</param>
        void SetParameters(IEditableGridComponentViewModel componentViewModel, bool @fixed);
    }
}

namespace Ralsalor.Business.Command {
    using System.Collections.Generic;
    using Core.CommandParameters;
    using Core.Views;
    using Core.ViewModels.MarkerComponents;

    ///<summary>
    ///Defines textchanged command interface
    ///</summary>
    public interface ITextChangedCommand:ITrackableCommand
    {
        ///<summary>
        ///Initializes <see cref="ITextChangedCommand"/> command given the changes.
        ///</summary>
        void Initialize(IList<TextChangeData> changesData, ISelectableMarkersList selectableMarkersList, 
            int previousCaretPosition, int currentCaretPosition);

        ///<summary>
        ///Initializes <see cref="ITextChangedCommand"/> command given the changes.
        ///</summary>
        void Initialize(ICollection<TextChangedArg> changes, IEditableGridComponentViewModel editableComponentViewModel, 
            ISelectableMarkersList selectableMarkersList, int previousCaretPosition, int currentCaretPosition);

        ///<summary>
        ///Gets the value indicating the previous caret position.
        ///</summary>
        int PreviousCaretPosition { get; }

        ///<summary>
        ///Gets the value indicating the current caret position.
        ///</summary>
        int CurrentCaretPosition { get; }
    }
}

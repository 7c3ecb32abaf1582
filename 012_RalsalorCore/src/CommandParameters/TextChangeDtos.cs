/*
 * Small parameter objects for passing text edits. TextChangedArg describes one edit,
 * TextChangeData groups a list of edits with the editable grid component they belong to, and
 * NullableInt wraps an optional integer in a reference type.
 */
using Norbeza.Core.Components.Enums;using System.Collections.Generic;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Core.CommandParameters
{
    public class TextChangedArg
    {
        public TextChangedArg(int addedLength, int offset, int removedLength, string prevText, string text,
                              BaselineAlignment baselineAlignment)
        {
            AddedLength = addedLength;
            Offset = offset;
            RemovedLength = removedLength;
            PrevText = prevText;
            Text = text;
            BaselineAlignment = baselineAlignment;
        }

        public int AddedLength { get; set; }

        public int Offset { get; set; }

        public int RemovedLength { get; set; }

        public string PrevText { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Unlike the other properties, BaselineAlignment has no setter, so only the constructor
        /// sets it.
        /// </summary>
        public BaselineAlignment BaselineAlignment { get; }
    }

    public class TextChangeData
    {
        public TextChangeData(IList<TextChangedArg> changes, IEditableGridComponentViewModel editableComponentViewModel)
        {
            Changes = changes;
            EditableComponentViewModel = editableComponentViewModel;
        }

        /// <summary>
        /// The list reference is stored as given and not copied, so later changes the caller makes
        /// to that list show up here.
        /// </summary>
        public IList<TextChangedArg> Changes { get; }

        public IEditableGridComponentViewModel EditableComponentViewModel { get; }
    }

    public class NullableInt
    {
        public NullableInt(int? value)
        {
            Value = value;
        }

        public int? Value { get; }
    }
}

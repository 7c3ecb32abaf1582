/*
 * Declares text box settings holding a replaceable ordered list of sequence parts, with text
 * retrieval and copying onto another instance.
 */
namespace Ralsalor.Core.MarkerComponents
{
    using System.Collections.Generic;

    using Ralsalor.Core.ViewModels;

    public interface IVariableSequenceSettings : ITextBoxSettings
    {
        IList<IVariableSequencePart> Sequence { get; set; }

        string GetText();

        void CopySettingsTo(IVariableSequenceSettings target);
    }
}

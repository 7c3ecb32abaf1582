/*
 * Text model whose content is an observable collection of run view models. It can look up the run
 * at a caret index, or the runs covered by a selection given as start and length. It can also
 * compare its content with another text model.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ralsalor.Core.MarkerComponents
{
    public interface ITextViewModel :
        ITextModelBase<ObservableCollection<ITextBoxRunViewModel>,
                        ITextBoxRunViewModel>,
        ITextModelBase
    {
        ITextBoxRunViewModel GetInlineContentFor(int caretIndex);

        IList<ITextBoxRunViewModel> GetInlineContentFor(int selectionStart, int selectionLength);

        bool ContentEquals(ITextViewModel textModel);
    }
}

/*
 * Represents one part of a variable sequence in the editor. It holds the part's text, name, id,
 * validity, available formats with a selected one, the selected cell id and the underlying part
 * model. It also has flags for typing text and for formatting, and a Copy method.
 */
using System;
using System.Collections.Generic;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Models.Dtos;
using Ralsalor.Core.Views;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    public interface IVariableSequencePartViewModel
    {
        void Init(INavigatorViewModelCore navigatorViewModel, Guid selectedCellId, IMarkerController controller);
        string Text { get; set; }
        bool CanTypeText { get; }
        bool CanFormat { get; }

        IVariableSequencePartViewModel Copy();

        bool IsReferenceVariable { get; }
        bool IsValid { get; }
        string Name { get; }
        string Id { get; }

        IList<string> Formats { get; }
        string SelectedFormat { get; set; }
        Guid SelectedCellId { get; set; }

        IVariableSequencePart Part { get; set; }
    }
}

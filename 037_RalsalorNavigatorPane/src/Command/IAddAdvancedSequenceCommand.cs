/*
 * Trackable command that adds sequence items, given as data rows, to a navigator view model.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.ViewModels;
using System.Collections.Generic;

namespace Ralsalor.NavigatorPane.Command
{
    public interface IAddAdvancedSequenceCommand : ITrackableCommand
    {
        void SetCommandParameters(INavigatorViewModelCore viewModel, IList<DataRow> sequenceItems);
    }
}

/*
 * Trackable command that adds sequence items, given as strings, to a navigator view model.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.Views;
using System.Collections.Generic;

namespace Ralsalor.NavigatorPane.Command
{
    public interface IAddSequenceCommand :  ITrackableCommand
    {
        void SetCommandParameters(INavigatorViewModelCore viewModel, IList<string> sequenceItems);
    }
}

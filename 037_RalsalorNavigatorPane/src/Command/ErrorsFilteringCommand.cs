using System.Collections.Generic;
using System.Linq;
using System.Windows.Automation;
using Ralsalor.Business.Command;
using Ralsalor.Core;
using Ralsalor.NavigatorPane.ViewModels;

namespace Ralsalor.NavigatorPane.Command
{
    /// <summary>
    /// Applies the check states of the error filter tree to the marker list. Undo gives the nodes
    /// back the check states applied before and filters the list with them.
    /// </summary>
    public class ErrorsFilteringCommand : ITrackableCommand
    {
        private readonly INavigatorViewModel _navigatorViewModel;
        private readonly IList<IFilteringTreeNode> _nodes;
        private readonly IList<ToggleState> _previousStates;
        private readonly IList<ToggleState> _appliedStates;

        public ErrorsFilteringCommand(INavigatorViewModel navigatorViewModel)
        {
            _navigatorViewModel = navigatorViewModel;
            // Parents come before their children, so setting the states in this order leaves every
            // node with its own state.
            _nodes = navigatorViewModel.ErrorFilteringViewModel.FilteringTreeNodes.SelectMany(e => e.GetWithChilds()).ToList();
            _previousStates = _nodes.Select(e => e.LastAppliedCheckState).ToList();
            _appliedStates = _nodes.Select(e => e.CheckState).ToList();
        }

        public void Execute()
        {
            Apply(_appliedStates);
        }

        public void Undo()
        {
            Apply(_previousStates);
        }

        private void Apply(IList<ToggleState> states)
        {
            for (var i = 0; i < _nodes.Count; i++)
            {
                _nodes[i].CheckState = states[i];
                _nodes[i].LastAppliedCheckState = states[i];
            }

            _navigatorViewModel.RefreshFilteredMarkerCollection();
        }
    }
}

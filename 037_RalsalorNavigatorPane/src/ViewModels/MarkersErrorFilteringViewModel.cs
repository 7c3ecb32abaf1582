/*
 * Filters marker controllers by validation issues using a check tree. The tree has a root, an
 * optional node for issue-free markers, one node per validation status and, under each status, one
 * node per error type. UpdateFilteringTreeErrorQuantites rebuilds the status and error type nodes
 * and their counts from a marker list. RefreshErrors then caches the error type nodes that
 * MarkersErrorFilter consults. A marker passes when filtering is switched off or the root is fully
 * checked. Otherwise it passes when it has no issues and the issue-free node is checked, or when
 * any of its issues falls under a checked error type node.
 */
namespace Ralsalor.NavigatorPane.ViewModels;

using Prism.Commands;
using Prism.Mvvm;
using Core;
using Core.Controller;
using Core.MarkerComponents;
using Core.ViewModels;
using Properties;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Automation;

public class MarkersErrorFilteringViewModel : BindableBase, IMarkersErrorFilteringViewModel
{
	public MarkersErrorFilteringViewModel()
	{
		ShowMarkersFilterBoxCommand = new DelegateCommand(ShowMarkersFilterBox);
		// The root is created once and never removed, so every First() call in this class can rely
		// on getting it.
		_filteringTreeNodes = new ObservableCollection<IFilteringTreeNode>
		{
			new FilteringTreeNode(Resources.MarkersErrorFilteringTreeRoot)
		};
		FilteringEffective = true;
	}

	/// <summary>
	/// FilteringActive is computed from the root's check state, so callers must raise it after the
	/// user toggles nodes.
	/// </summary>
	public void RefreshFilteringIsActive()
	{
		RaisePropertyChanged(nameof(FilteringActive));
	}

	public void RefreshErrors()
	{
		var markersErrorTypes = _filteringTreeNodes.First().ChildNodes.OfType<ErrorStatusFilteringTreeNode>();
		// This is a snapshot. Error type nodes added by a later tree update are missing from it
		// until this runs again, so their issues count as unchecked.
		_validationErrorTypes = markersErrorTypes.SelectMany(e => e.ChildNodes.OfType<ErrorFilteringTreeNode>()).ToList();
	}

	public bool MarkersErrorFilter(object item)
	{
		if (!FilteringEffective)
		{
			return true;
		}

		// Items that are not marker controllers never pass while filtering is effective.
		if (!(item is IMarkerController markerController))
		{
			return false;
		}

		return CheckFilteringErrors(markerController.ViewModel);
	}

	private bool CheckFilteringErrors(IMarkerViewModel marker)
	{
		var filteringRootNode = _filteringTreeNodes.First();
		// A fully checked root means every node is checked, so the per-issue checks are skipped.
		if (filteringRootNode.CheckState == ToggleState.On)
		{
			return true;
		}

		// The issue-free node may not exist; the null-conditional then yields null, which is not
		// On.
		if (filteringRootNode.ChildNodes.FirstOrDefault(e => e.NodeText == Resources.MarkersErrorFilteringOkMarkersNode)?.CheckState == ToggleState.On
			&& !marker.ValidationInfos.Any())
		{
			return true;
		}

		// Before the first RefreshErrors call the snapshot is null, and every remaining marker
		// passes.
		return _validationErrorTypes == null || CheckFilteringErrorTypes(marker);
	}

	private bool CheckFilteringErrorTypes(IMarkerViewModel marker)
	{
		// A marker with no issues gets false here, because Any over an empty sequence is false.
		return marker.ValidationInfos.Any(IsAnyValidationErrorTypeNodeChecked);
	}

	public ObservableCollection<IFilteringTreeNode> FilteringTreeNodes => _filteringTreeNodes;

	public void UpdateFilteringTreeErrorQuantites(IList<IMarkerViewModel> markers)
	{
		var filteringRootNode = _filteringTreeNodes.First();
		filteringRootNode.NumberOfItems = markers.Count;

		// For example, with 5 markers of which 2 have no issues, the root shows 5 and the
		// issue-free node shows 2.
		var noIssuesMarkersCount = markers.Count(e=>!e.ValidationInfos.Any());
		var markersWithoutIssues = filteringRootNode.ChildNodes.FirstOrDefault(e => e.NodeText == Resources.MarkersErrorFilteringOkMarkersNode);
		if (noIssuesMarkersCount > 0)
		{
			if (markersWithoutIssues is null)
			{
				markersWithoutIssues = new FilteringTreeNode(Resources.MarkersErrorFilteringOkMarkersNode);
				filteringRootNode.ChildNodes.Add(markersWithoutIssues);
			}

			markersWithoutIssues.NumberOfItems = noIssuesMarkersCount;
		}
		else if(markersWithoutIssues is not null)
		{
			filteringRootNode.ChildNodes.Remove(markersWithoutIssues);
		} 
		
		var validationInfos = markers.SelectMany(e => e.ValidationInfos).ToList();
		var validationErrorNodes = filteringRootNode.ChildNodes.OfType<ErrorStatusFilteringTreeNode>().ToList();

		// Both calls work on the status node list captured above, so status nodes added here are
		// never considered for removal.
		AddMissingValidationInfoStatus(filteringRootNode, validationInfos, validationErrorNodes);
		RemoveInvalidValidationInfoStatus(filteringRootNode, validationInfos, validationErrorNodes);

		foreach (var filteringTreeNode in filteringRootNode.ChildNodes.OfType<ErrorStatusFilteringTreeNode>())
		{
			// For example, issues under this status of types A, A and B give the counts {A: 2, B:
			// 1}.
			var errorTypesDictionary = validationInfos
				.Where(e => e.Status == filteringTreeNode.ValidationInfoStatus)
				.GroupBy(e => e.ErrorType)
				.ToDictionary(e => e.Key, e => e.Count());
			
			// Removal must come before the counts are set, because the dictionary indexer there
			// throws for a type no longer present.
			RemoveInvalidValidationErrorTypes(filteringTreeNode, errorTypesDictionary);
			SetNumberOfItemsForValidationErrorTypes(filteringTreeNode, errorTypesDictionary);
			AddMissingValidationErrorTypes(filteringTreeNode, errorTypesDictionary);
			filteringTreeNode.RefreshNumberOfItems();
		}
	}

	private static void RemoveInvalidValidationErrorTypes(ErrorStatusFilteringTreeNode errorStatusTreeNode, Dictionary<ValidationErrorType, int> errorDictionary)
	{
		foreach (var invalidErrorTypeTreeNode in errorStatusTreeNode.ChildNodes.OfType<ErrorFilteringTreeNode>()
			         .Where(e => errorDictionary.All(dicEntry => dicEntry.Key != e.ValidationErrorType)).ToList())
		{
			errorStatusTreeNode.ChildNodes.Remove(invalidErrorTypeTreeNode);
		}
	}

	private static void SetNumberOfItemsForValidationErrorTypes(ErrorStatusFilteringTreeNode errorStatusTreeNode, Dictionary<ValidationErrorType, int> errorDictionary)
	{
		foreach (var errorTypeTreeNode in errorStatusTreeNode.ChildNodes.OfType<ErrorFilteringTreeNode>())
		{
			var number = errorDictionary[errorTypeTreeNode.ValidationErrorType];
			errorTypeTreeNode.NumberOfItems = number;
		}
	}

	private static void AddMissingValidationErrorTypes(ErrorStatusFilteringTreeNode errorStatusTreeNode, Dictionary<ValidationErrorType, int> errorDictionary)
	{
		// The loop enumerates the dictionary, not ChildNodes, so adding nodes inside it is
		// allowed.
		foreach (var nonExistingErrorType in errorDictionary.Where(e => errorStatusTreeNode.ChildNodes.OfType<ErrorFilteringTreeNode>().All(node => node.ValidationErrorType != e.Key)))
		{
			var newNode = new ErrorFilteringTreeNode(nonExistingErrorType.Key.Name,nonExistingErrorType.Key);
			newNode.NumberOfItems = nonExistingErrorType.Value;
			errorStatusTreeNode.ChildNodes.Add(newNode);
		}
	}

	private static void AddMissingValidationInfoStatus(IFilteringTreeNode treeNode, List<IValidationInfo> validationInfos, List<ErrorStatusFilteringTreeNode> errorStatusTreeNodes)
	{
		foreach (var newErrorStatusValue in validationInfos.Select(e => e.Status).Distinct().Where(e => errorStatusTreeNodes.All(y => y.ValidationInfoStatus != e)))
		{
			// The display text is looked up in the resources by the status value's name.
			var newNode = new ErrorStatusFilteringTreeNode(Resources.ResourceManager.GetString(newErrorStatusValue.ToString()), newErrorStatusValue);

			treeNode.ChildNodes.Add(newNode);
		}
	}

	private static void RemoveInvalidValidationInfoStatus(IFilteringTreeNode treeNode, List<IValidationInfo> validationInfos, List<ErrorStatusFilteringTreeNode> errorStatusTreeNodes)
	{
		// The loop enumerates the captured list, not ChildNodes, so removing from ChildNodes here
		// is allowed.
		foreach (var invalidTreeNode in errorStatusTreeNodes.Where(e => validationInfos.All(y => y.Status != e.ValidationInfoStatus)))
		{
			treeNode.ChildNodes.Remove(invalidTreeNode);
		}
	}

	public DelegateCommand ShowMarkersFilterBoxCommand { get; }
	private void ShowMarkersFilterBox()
	{
		IsFilteringPopupOpen = true;
		RaisePropertyChanged(nameof(FilteringActive));
	}

	public bool IsFilteringPopupOpen
	{
		get => _isFilteringPopupOpen;
		set
		{
			if (value == _isFilteringPopupOpen)
			{
				return;
			}

			_isFilteringPopupOpen = value;
			RaisePropertyChanged(nameof(IsFilteringPopupOpen));
			RaisePropertyChanged(nameof(FilteringActive));
		}
	}

	/// <summary>
	/// Parsed as (CheckState == On) == false, this is true whenever the root is off or only partly
	/// checked.
	/// </summary>
	public bool FilteringActive => _filteringTreeNodes.First().CheckState == ToggleState.On == false;

	public bool FilteringEffective
	{
		get => _filteringEffective;
		set
		{
			if (value == _filteringEffective)
			{
				return;
			}

			_filteringEffective = value;
			RaisePropertyChanged(nameof(FilteringEffective));
		}
	}

	/// <summary>
	/// Error type nodes are matched by type under the status node of the issue's status.
	/// </summary>
	private bool IsAnyValidationErrorTypeNodeChecked(IValidationInfo validationInfo)
	{
		// Only the error type nodes under this issue's own status count; a node of the same type
		// under another status is ignored.
		var statusNode = _filteringTreeNodes.First().ChildNodes.OfType<ErrorStatusFilteringTreeNode>()
			.FirstOrDefault(e => e.ValidationInfoStatus == validationInfo.Status);
		return _validationErrorTypes
			.FirstOrDefault(e => e.ValidationErrorType == validationInfo.ErrorType
				&& statusNode != null && statusNode.ChildNodes.Contains(e))?.CheckState == ToggleState.On;
	}

	private bool _isFilteringPopupOpen;
	/// <summary>
	/// Null until RefreshErrors runs.
	/// </summary>
	private List<ErrorFilteringTreeNode> _validationErrorTypes;
	private bool _filteringEffective;
	private readonly ObservableCollection<IFilteringTreeNode> _filteringTreeNodes;
}

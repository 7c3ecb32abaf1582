/*
 * Implements find-next, replace-one and replace-all over the text components of the markers in the
 * current navigator view model, exposed as Prism commands. A search walks the markers starting at
 * the first selected one and wraps around. It collects editable components in the order given by
 * navigatorManagementService.OrderForMoveFocus, keeping those whose inline text matches
 * args.Regex. The fields focusedComponent and lastSearch carry state between calls: repeating a
 * search with equal args advances the focus cyclically, while new args restart from the first hit.
 * Replacements are not applied directly; they are packed into a freshly created text-changed
 * command and published on RunUndoRedoCommandEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Core.CommandParameters;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Events;

namespace Ralsalor.NavigatorPane.Service
{
    public class MarkerSearchService : OperateOnMarkerServiceBase, IMarkerSearchService
    {
        private readonly DelegateCommand openSearchControlCommand;
        private readonly DelegateCommand closeSearchControlCommand;
        private readonly DelegateCommand<SearchArgs> searchCommand;
        private readonly DelegateCommand<SearchArgs> replaceOneCommand;
        private readonly DelegateCommand<SearchArgs> replaceAllCommand;
        /// <summary>
        /// Component currently holding the search focus; cleared when the search args change, when
        /// the search control closes, or when the selection moves to a marker that does not contain
        /// it.
        /// </summary>
        private IEditableGridComponentViewModel focusedComponent;
        private readonly INavigatorManagementService navigatorManagementService;
        /// <summary>
        /// Factory called once per replace operation, so each publish carries a new command
        /// instance.
        /// </summary>
        private readonly Func<ITextChangedCommand> createTextChangedCommand;
        /// <summary>
        /// Compared with Equals against incoming args to decide whether a search continues or
        /// restarts.
        /// </summary>
        private SearchArgs lastSearch;
        /// <summary>
        /// Only forwarded in the open/close events; set it with SetReplace before opening so the
        /// control opens in the intended mode.
        /// </summary>
        private bool replace;

        public DelegateCommand OpenSearchControlCommand { get { return openSearchControlCommand; } }

        public DelegateCommand CloseSearchControlCommand { get { return closeSearchControlCommand; } }

        public DelegateCommand<SearchArgs> SearchCommand { get { return searchCommand; } }

        public DelegateCommand<SearchArgs> ReplaceOneCommand { get { return replaceOneCommand; } }

        public DelegateCommand<SearchArgs> ReplaceAllCommand { get { return replaceAllCommand; } }

        public MarkerSearchService(IEventAggregator eventAggregator, INavigatorManagementService navigatorManagementService,
            Func<ITextChangedCommand> createTextChangedCommand)
            : base(eventAggregator)
        {
            this.navigatorManagementService = navigatorManagementService;
            this.createTextChangedCommand = createTextChangedCommand;
            openSearchControlCommand = new DelegateCommand(ExcuteOpenSearchControlCommand,
                CanExecuteOpenSearchControlCommand);
            closeSearchControlCommand = new DelegateCommand(ExecuteCloseSearchControlCommand);
            searchCommand = new DelegateCommand<SearchArgs>(ExecuteSearchCommand,
                CanExecuteSearchCommand);
            replaceOneCommand = new DelegateCommand<SearchArgs>(ExecuteReplaceOneCommand, CanExecuteReplaceText);
            replaceAllCommand = new DelegateCommand<SearchArgs>(ExecuteReplaceAllCommand, CanExecuteReplaceText);
        }

        public void SetReplace(bool replace)
        {
            this.replace = replace;
        }

        /// <summary>
        /// Both texts must be non-empty, so an empty replacement text disables the replace
        /// commands; the null-conditional handles a null parameter.
        /// </summary>
        private bool CanExecuteReplaceText(SearchArgs arg)
        {
            if (NavigatorViewModel == null)
                return false;
            return !string.IsNullOrEmpty(arg?.SearchText) && !string.IsNullOrEmpty(arg?.ReplaceText);
        }

        private void ExecuteReplaceAllCommand(SearchArgs searchArgs)
        {
            // Start index 0 keeps the markers in natural order; if more than one marker is
            // selected, GetEditableComponentsForArgs restricts the scope to the selected ones.
            var currentComponents = NavigatorViewModel.SelectedMarkerControllers.ToList();
            var allComponents = NavigatorViewModel.MarkerControllers.ToList();
            var allEditable = GetEditableComponentsForArgs(0, searchArgs, allComponents, currentComponents).ToList();
            if (allEditable.Count == 0)
                return;
            ReplaceCommand(allEditable, searchArgs);
        }

        private void ExecuteReplaceOneCommand(SearchArgs searchArgs)
        {
            var currentComponents = NavigatorViewModel.SelectedMarkerControllers.ToList();
            var allComponents = NavigatorViewModel.MarkerControllers.ToList();

            // The search starts from the first selected marker; with nothing selected it starts at
            // index 0.
            var first = NavigatorViewModel.SelectedMarkerControllers.FirstOrDefault();
            var index = first == null ? 0 : NavigatorViewModel.MarkerControllers.IndexOf(first);
            // isRepeat false keeps the focus on the current component while it still matches, so
            // the replacement hits the match the user is looking at instead of skipping to the
            // next.
            var component = ExecuteSearch(index, searchArgs, allComponents, currentComponents, false);
            if (component == null)
                return;
            // Replaces only the first match in the first matching inline element of the component
            // that ExecuteSearch just focused.
            ReplaceText(focusedComponent, searchArgs);
        }

        private bool CanExecuteSearchCommand(SearchArgs arg)
        {
            return NavigatorViewModel != null;
        }

        private void ExecuteSearchCommand(SearchArgs searchArgs)
        {
            var currentComponents = NavigatorViewModel.SelectedMarkerControllers.ToList();
            var allComponents = NavigatorViewModel.MarkerControllers.ToList();
            var first = currentComponents.FirstOrDefault();
            var index = first == null ? 0 : allComponents.IndexOf(first);
            // isRepeat true makes every invocation with unchanged args move to the next matching
            // component.
            ExecuteSearch(index, searchArgs, allComponents, currentComponents, true);
        }

        private IMarkerController ExecuteSearch(int initIndex, SearchArgs searchArgs,
            List<IMarkerController> allComponents, List<IMarkerController> currentComponents, bool isRepeat)
        {
            // Different args discard the previous focus so the first hit of the new search is
            // chosen.
            if (lastSearch == null || !lastSearch.Equals(searchArgs))
            {
                lastSearch = searchArgs;
                focusedComponent = null;
            }

            var allEditable = GetEditableComponentsForArgs(initIndex, searchArgs, allComponents, currentComponents).
                ToList();
            if (allEditable.Count == 0)
                return null;

            if (focusedComponent == null)
            {
                // The list begins at the start marker, so this is the first hit at or after the
                // current selection.
                focusedComponent = allEditable.FirstOrDefault();
            }
            else if (isRepeat || !focusedComponent.Model.InlineContent.Any(e => Search(e.TextValue, searchArgs).
                Cast<Match>().Any(match => match.Success)))
            {
                // A component no longer in the list gives -1 and falls to 0; the last position
                // wraps to 0, e.g. with three hits, index 2 goes back to 0.
                var index = allEditable.IndexOf(focusedComponent);
                index = index == allEditable.Count - 1 ? 0 : index + 1;
                focusedComponent = allEditable[index];
            }
            // Clearing every flag first leaves exactly one component focused after this call.
            foreach (var component in allEditable)
                component.IsFocused = false;
            // Finds the marker owning the focused component so that only this marker is selected.
            var markerExpand = allComponents.FirstOrDefault(c => c.ViewModel.ComponentsViewModel.Contains(focusedComponent));
            NavigatorViewModel.SelectedMarkerControllers.Clear();
            // The selection is cleared even when no owner is found, and then the method returns
            // without focusing anything.
            if (markerExpand == null || focusedComponent == null)
                return markerExpand;
            NavigatorViewModel.SelectedMarkerControllers.Add(markerExpand);
            focusedComponent.IsFocused = true;
            return markerExpand;
        }

        private void ExecuteCloseSearchControlCommand()
        {
            focusedComponent = null;
            // Resetting the focus means the next search after reopening starts fresh from the
            // selection.
            EventAggregator.GetEvent<OpenCloseSearchComponentEvent>().Publish(new OpenCloseSearchArgs(false, replace));
        }

        private void ExcuteOpenSearchControlCommand()
        {
            EventAggregator.GetEvent<OpenCloseSearchComponentEvent>().Publish(new OpenCloseSearchArgs(true, replace));
        }

        private bool CanExecuteOpenSearchControlCommand()
        {
            return NavigatorViewModel != null;
        }

        /// <summary>
        /// Every command's enabled state depends on whether NavigatorViewModel exists, so all of
        /// them are re-evaluated when it is replaced.
        /// </summary>
        protected override void NavigatorViewModelReplaced(bool isPreviousModel, bool isPreviousSelected)
        {
            SearchCommand.RaiseCanExecuteChanged();
            ReplaceOneCommand.RaiseCanExecuteChanged();
            ReplaceAllCommand.RaiseCanExecuteChanged();
            OpenSearchControlCommand.RaiseCanExecuteChanged();
        }

        protected override void SelectedMarkerChanged()
        {
            // If the user selects a marker that does not contain the focused component, the focus
            // is dropped so the next search starts from that marker.
            var selected = NavigatorViewModel.SelectedMarkerControllers.FirstOrDefault();
            if (selected?.ViewModel?.ComponentsViewModel == null)
                return;
            if (!selected.ViewModel.ComponentsViewModel.Contains(focusedComponent))
                focusedComponent = null;
        }

        private MatchCollection Search(string text, SearchArgs args)
        {
            // The pattern comes from args.Regex, not SearchText; a null text is searched as an
            // empty string.
            return Regex.Matches(text ?? string.Empty,
                args.Regex, GetRegexOptions(args));
        }

        /// <summary>
        /// Returns true when any inline element has any successful match; an empty SearchText never
        /// matches, even if the Regex is set.
        /// </summary>
        private bool Search(ITextViewModel component, SearchArgs args)
        {
            if (string.IsNullOrEmpty(args.SearchText))
                return false;
            var result = false;
            foreach (var value in component.InlineContent)
            {
                result = Search(value.TextValue, args).Cast<Match>().Aggregate(result, (current, match) => current |
                        match.Success);
            }
            return result;
        }

        /// <summary>
        /// With more than one marker selected, only the selected markers are searched and initIndex
        /// is ignored. Otherwise the markers are rotated: with four markers and initIndex 2 the
        /// order is 2, 3, 0, 1.
        /// </summary>
        private IEnumerable<IEditableGridComponentViewModel> GetEditableComponentsForArgs(int initIndex,
            SearchArgs args, IList<IMarkerController> allComponents,
            IList<IMarkerController> currentComponents)
        {
            if (currentComponents.Count > 1)
                return currentComponents.SelectMany(c=> navigatorManagementService.OrderForMoveFocus(NavigatorViewModel.PrinterId,c.ViewModel.ComponentsViewModel)).
                    Where(c => Search(c.Model, args)).ToList();

            return allComponents.Skip(initIndex).SelectMany(c =>
                    navigatorManagementService.OrderForMoveFocus(NavigatorViewModel.PrinterId,
                        c.ViewModel.ComponentsViewModel)).ToList().Concat(
                allComponents.Take(initIndex).SelectMany(c =>
                    navigatorManagementService.OrderForMoveFocus(NavigatorViewModel.PrinterId,
                        c.ViewModel.ComponentsViewModel)).ToList()).
                Where(c => Search(c.Model, args));
        }

        /// <summary>
        /// The caret offset passed on is the match index plus the element's CaretOffset.
        /// </summary>
        private void ReplaceText(IEditableGridComponentViewModel component, SearchArgs args)
        {
            var textBoxViewModel =
                    component.Model.InlineContent.First(
                        e => Search(e.TextValue, args).Cast<Match>().Any(match => match.Success));
            var regex = new Regex(args.Regex, GetRegexOptions(args));
            var value = regex.Match(textBoxViewModel.TextValue);
            var replacedText = value.Value;
            var newCaretOffset = value.Index + textBoxViewModel.CaretOffset;
            // Example: in "abcabc", the match "bc" at index 1 replaced by "X" gives "aXcabc".
            var endText = textBoxViewModel.TextValue.Remove(value.Index, replacedText.Length).
                Insert(value.Index, args.ReplaceText);
            var changedArg = new TextChangedArg(args.ReplaceText.Length, newCaretOffset, replacedText.Length,
                textBoxViewModel.TextValue, endText, textBoxViewModel.BaselineAlignment);
            var command = createTextChangedCommand();
            // One change argument for one component; publishing hands execution to the undo/redo
            // handler.
            command.Initialize(new List<TextChangedArg> { changedArg }, component, NavigatorViewModel, 0, 0);
            EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
        }

        /// <summary>
        /// Collects one TextChangeData per matching component into a single command, so the whole
        /// replace-all is published once.
        /// </summary>
        private void ReplaceCommand(IEnumerable<IEditableGridComponentViewModel> components, SearchArgs args)
        {
            var textChangeData = new List<TextChangeData>();
            foreach (var textBox in components)
            {
                var arguments = GetChangedArgForTextBox(args, textBox);
                textChangeData.Add(new TextChangeData(arguments, textBox));
            }
            var command = createTextChangedCommand();
            command.Initialize(textChangeData, NavigatorViewModel, 0, 0);
            EventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(command);
        }

        /// <summary>
        /// Matches are taken from the element text before any replacement, but each replacement
        /// changes the length of the text. offSetPairs therefore shifts later match indices, and
        /// each TextChangedArg records the text before and after its own step, so the arguments
        /// form a chain.
        /// </summary>
        private List<TextChangedArg> GetChangedArgForTextBox(SearchArgs args,
            IEditableGridComponentViewModel textBoxViewModel)
        {
            var arguments = new List<TextChangedArg>();
            // Running length change from earlier inline elements, added to the caret offsets of
            // later elements.
            var lengthChangedResult = 0;
            foreach (var value in textBoxViewModel.Model.InlineContent.Where(e => Search(e.TextValue, args).
                Cast<Match>().Any(match => match.Success)))

            {
                var regex = new Regex(args.Regex, GetRegexOptions(args));
                var endText = value.TextValue;
                var matches = regex.Matches(endText);
                var offSetPairs = 0;
                foreach (Match match in matches)
                {
                    var lengthOldText = match.Value.Length;
                    var lengthNewText = args.ReplaceText.Length;
                    var offSetText = match.Index + offSetPairs;
                    var caretOffsetFromStart = offSetText + value.CaretOffset;
                    // ReplaceText is inserted literally rather than through Regex.Replace, so
                    // group references are not expanded. Example: in "aa aa" with pattern "aa" and
                    // replacement "b", the first step gives "b aa" and sets offSetPairs to -1, so
                    // the second match at index 3 is replaced at 2, giving "b b".
                    var newText = endText.Remove(offSetText, lengthOldText).Insert(offSetText, args.ReplaceText);
                    var result = new TextChangedArg(lengthNewText, caretOffsetFromStart + lengthChangedResult,
                        lengthOldText, endText, newText, value.BaselineAlignment);
                    arguments.Add(result);
                    offSetPairs += lengthNewText - lengthOldText;
                    endText = newText;
                }
                lengthChangedResult += offSetPairs;
            }
            return arguments;
        }

        /// <summary>
        /// Only case sensitivity is mapped; all other regex options stay at their defaults.
        /// </summary>
        private static RegexOptions GetRegexOptions(SearchArgs args)
        {
            var result = RegexOptions.None;
            if (!args.IsCaseSensitive)
                result |= RegexOptions.IgnoreCase;
            return result;
        }
    }
}

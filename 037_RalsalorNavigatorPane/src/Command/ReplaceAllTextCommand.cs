/*
 * Applies a batch of text replacements to editable grid components as a single command with
 * Execute and Undo. The constructor records each component's current text through
 * ReplaceOneTextCommand.GetText next to the requested new text. Execute writes the new texts and
 * Undo writes the recorded ones back, both through ReplaceOneTextCommand.SetText, with history
 * reporting switched off around each write.
 */
using System.Collections.Generic;
using Prism.Events;
using Ralsalor.Business.Command;
using Ralsalor.Core.Events;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.Command
{
    public class ReplaceAllTextCommand : ITrackableCommand
    {
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Filled in the constructor, not in Execute, so Undo restores the text as it was when the
        /// command was built.
        /// </summary>
        private Dictionary<IEditableGridComponentViewModel, string> Before { get; }

        public Dictionary<IEditableGridComponentViewModel, string> After { get; }

        public ReplaceAllTextCommand(IDictionary<IEditableGridComponentViewModel, string> editableComponentViewModels, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;

            Before = new Dictionary<IEditableGridComponentViewModel, string>();
            After = new Dictionary<IEditableGridComponentViewModel, string>();
            foreach (var kvp in editableComponentViewModels)
            {
                // Null when the component has no model.
                Before[kvp.Key] = ReplaceOneTextCommand.GetText(kvp.Key);
                After[kvp.Key] = kvp.Value;
            }
        }

        public void Execute()
        {
            foreach (var kvp in After)
            {
                kvp.Key.NoReportHistory = true;
                ReplaceOneTextCommand.SetText(kvp.Key, kvp.Value);
                kvp.Key.NoReportHistory = false;
            }

            // Published once after every component has been written, not once per component.
            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
        }

        public void Undo()
        {
            foreach (var kvp in Before)
            {
                kvp.Key.NoReportHistory = true;
                ReplaceOneTextCommand.SetText(kvp.Key, kvp.Value);
                kvp.Key.NoReportHistory = false;
            }

            _eventAggregator.GetEvent<ValidationInfosChangedEvent>().Publish(true);
        }
    }
}

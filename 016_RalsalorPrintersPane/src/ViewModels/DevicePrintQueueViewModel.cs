/*
 * Holds the print queue shown for one device and keeps it in step with the task lists pushed from
 * PrintersPaneViewModel. RefreshQueue merges each new list into the observable Queue.
 * RemoveTaskCommand forwards removal requests as an event rather than editing the queue itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Servers;

namespace Ralsalor.PrintersPane.ViewModels
{
    public class DevicePrintQueueViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IDeviceViewModel _device;
        private readonly DelegateCommand<PrintTaskViewModel> _removeTaskCommand;
        private readonly ObservableCollection<PrintTaskViewModel> _queue;

        public DevicePrintQueueViewModel(IDeviceViewModel device, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _device = device;
            _queue = new ObservableCollection<PrintTaskViewModel>();
            _removeTaskCommand = new DelegateCommand<PrintTaskViewModel>(RemoveTask, IsTaskRemovable);
        }

        private static bool IsTaskRemovable(PrintTaskViewModel task)
        {
            // A null parameter counts as not removable.
            return task?.IsRemovable == true;
        }

        private void RemoveTask(PrintTaskViewModel task)
        {
            // This only publishes the request; the entry stays in Queue until a later RefreshQueue
            // drops it.
            _eventAggregator.GetEvent<RemovePrintDocumentTaskEvent>().Publish(task.Task);
        }

        public IDeviceViewModel Device => _device;
        public DelegateCommand<PrintTaskViewModel> RemoveTaskCommand => _removeTaskCommand;

        public void RefreshQueue(IList<IPrintDocumentTask> receivedTasks)
        {
            // A task missing from the new list leaves only once it is done or removed, so an
            // unfinished task absent from one report is kept.
            foreach (var item in Queue.Where(x => !receivedTasks.Contains(x.Task) && (x.Task.IsDone || x.Task.IsRemoved)).ToList())
            {
                Queue.Remove(item);
            }

            foreach (var item in Queue.Where(x => receivedTasks.Contains(x.Task)).ToList())
            {
                item.Refresh();
            }

            foreach (var item in receivedTasks.Where(x => Queue.All(p => p.Task != x)))
            {
                Queue.Add(new PrintTaskViewModel(item));
            }

            // Refresh can change IsRemovable, so bound controls must re-query CanExecute.
            RemoveTaskCommand.RaiseCanExecuteChanged();
        }

        public ObservableCollection<PrintTaskViewModel> Queue => _queue;
    }
}

/*
 * Wraps one print document task for display. The name and the marker count are read once from the
 * request at construction. The status flags are re-read from the task response each time Refresh
 * is called, and removability is derived from them.
 */
using System;
using System.Linq;
using Prism.Mvvm;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.Servers;

namespace Ralsalor.PrintersPane.ViewModels
{
    public class PrintTaskViewModel : BindableBase
    {
        private bool _isStarted;
        private bool _isCompleted;
        private bool _isSuccessful;
        private bool _isPreparing;
        private bool _isRemovable;

        private readonly IPrintDocumentTask _task;
        private readonly string _printTaskName;
        private readonly int _markersToPrint;

        public PrintTaskViewModel(IPrintDocumentTask task)
        {
            _task = task;
            _printTaskName = task.Request?.MarkingDocument?.Name;
            var markingDocument = task.Request?.MarkingDocument;
            var printingSettings = task.Request?.Settings;
            // FirstOnly prints a single marker regardless of ranges and copies; otherwise the
            // count is computed, and a null from missing settings becomes 0.
            _markersToPrint = (printingSettings?.FirstOnly == true ? 1 :
                CountMarkersToPrint(printingSettings, markingDocument)).GetValueOrDefault();
            IsRemovable = true;
        }

        private static int? CountMarkersToPrint(IPrintSettings printingSettings, IMarkingDocument markingDocument)
        {
            // Each range adds up the NumberOfCopies of its markers, and the total is multiplied by
            // Copies. Example: ranges (0,2) and (3,1) over markers with copies 1,2,1,4 give
            // 1+2+4=7, and Copies 2 gives 14.
            return printingSettings?.Range.Sum(x => markingDocument?.Markers.Skip(x.StartIndex).Take(x.Length).Sum(m => m.NumberOfCopies))
                * printingSettings?.Copies;
        }

        public void Refresh()
        {
            IsStarted = Task.Response?.Status?.IsStarted == true;
            IsCompleted = Task.Response?.Status?.Finished == true;
            IsSucceeded = Task.Response?.Status?.IsSucceeded == true;
            IsPreparing = Task.Response?.Status?.IsPreparing == true;
            // A task is removable only while none of the four status flags is set, so a task with
            // no response yet keeps all flags false and stays removable.
            IsRemovable = !IsSucceeded && !IsCompleted && !IsPreparing && !IsStarted;
        }

        public IPrintDocumentTask Task => _task;

        public string PrintTaskName => _printTaskName;
        public int MarkersToPrint => _markersToPrint;

        public bool IsStarted
        {
            get => _isStarted;
            private set => SetProperty(ref _isStarted, value);
        }

        /// <summary>
        /// True if printing finished. Has to be combined with IsSucceeded.
        /// </summary>
        public bool IsCompleted
        {
            get => _isCompleted;
            private set => SetProperty(ref _isCompleted, value);
        }

        public bool IsSucceeded
        {
            get => _isSuccessful;
            private set => SetProperty(ref _isSuccessful, value);
        }

        public bool IsPreparing
        {
            get => _isPreparing;
            set => SetProperty(ref _isPreparing, value);
        }

        public bool IsRemovable
        {
            get => _isRemovable;
            private set => SetProperty(ref _isRemovable, value);
        }
    }
}

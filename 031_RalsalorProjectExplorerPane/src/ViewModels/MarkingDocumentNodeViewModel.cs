/*
 * Tree node for one marking document, exposing its media, marker count, validation counts and last
 * modification log for display. The constructor copies values from the document, subscribes to
 * media-change and read-only events that update the node later, and builds the command that opens
 * the media's catalog page through the domain resolver. Media-derived properties are computed on
 * read, so the Media setter raises change notifications for each of them, and LastLog does the
 * same for the three last-modification properties. A rename reaches the document only when
 * ObjectForSave is called.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using Ralsalor.Business.Service.MediaDimensionDescription;
using Ralsalor.Business.ViewModel;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.ProjectExplorerPane.Properties;
using Prism.Commands;
using Prism.Events;

namespace Ralsalor.ProjectExplorerPane.ViewModels
{
    /// <summary>
    /// Marker node view model
    /// </summary>
    public class MarkingDocumentNodeViewModel : TreeNodeBase, IMarkingDocumentNodeViewModel
    {
        /// <summary>
        /// Checked in array order by MediaDimensions; the first that supports the dimension wins.
        /// </summary>
        private readonly IMediaDimensionDescriptionBuilder[] _descriptionBuilders;
        private readonly IDomainResolver _domainResolver;
        private IMarkingDocumentLog _lastLog;
        private string _name;
        private int? _markersCount;
        private int _brokenMarkers;
        private int _errorsCount;
        private int _warningCount;
        private IMedia _media;
        private readonly DelegateCommand _openCatalogCardCommand;
        private readonly IMarkingDocument _document;
        /// <summary>
        /// Follows ReadOnlySolutionEvent: a true payload makes the node read-only, a false one
        /// editable again; starts editable.
        /// </summary>
        private bool _isEditable = true;

        public MarkingDocumentNodeViewModel(
            IEventAggregator eventAggregator, 
            IMarkingDocument document,
            IMedia media,
            IMediaDimensionDescriptionBuilder[] descriptionBuilders,
            IDomainResolver domainResolver)
        {
            _descriptionBuilders = descriptionBuilders;
            _domainResolver = domainResolver;
            _document = document;
            Name = document.Name;
            // The command field is still null here, which is why the Media setter uses ?. on it.
            Media = media;
            // Computed once; a later media change through ChangedMediaEvent updates Media but not
            // IsEnabled.
            IsEnabled = PrintersCodes.SupportedPrinters().Contains(document.DeviceId) && media != null;

            // The event carries media changes for any document, so only those matching this
            // document's id are applied.
            eventAggregator.GetEvent<ChangedMediaEvent>()?.Subscribe(eventData =>
            {
                if (eventData.MarkingDocumentId != Document.Id)
                    return;

                Media = eventData.Media;
            });
            eventAggregator.GetEvent<Business.Events.ReadOnlySolutionEvent>()?.Subscribe(e => _isEditable = !e);
            // Takes the last entry of the document's logs, or null when there are none.
            LastLog = document.Logs.LastOrDefault();
            // CanExecute reads Media; the Media setter raises CanExecuteChanged when Media
            // changes.
            _openCatalogCardCommand = new DelegateCommand(OpenCatalogInfo, CanOpenCatalogCTag);
            SetLastSavedMarkersQty();
        }

        /// <summary>
        /// True only when the media has a dimension with a non-empty category id; false for null
        /// media or dimension.
        /// </summary>
        private bool CanOpenCatalogCTag()
        {
            return !string.IsNullOrEmpty(Media?.MediaDimension?.CategoryId);
        }

        public void SetLastSavedMarkersQty()
        {
            // Reads the current count of the document's markers; null when the document or its
            // marker list is null.
            MarkersCount = Document?.Markers?.Count;
        }

        private void OpenCatalogInfo()
        {
            var domainForName = _domainResolver.Resolve();
            // With an empty domain no address can be built, so nothing is opened.
            if (string.IsNullOrEmpty(domainForName))
            {
                return;
            }
            // Same chain that CanOpenCatalogCTag tests, read here without null checks.
            var categoryId = Media.MediaDimension.CategoryId;
            // Invariant culture keeps the formatted address independent of the UI culture before
            // it is passed to Process.Start.
            Process.Start(string.Format(CultureInfo.InvariantCulture, "https://medias.catalog.example/{0}/mediaCategoryDetail.do?categoryId={1}", domainForName, categoryId));
        }

        public DelegateCommand OpenCatalogCardCommand => _openCatalogCardCommand;

        /// <summary>
        /// Copies the three counts; each setter raises a notification only when its value changes.
        /// </summary>
        public void SetValidationReport(IValidationReport validationReport)
        {
            BrokenMarkers = validationReport.BrokenMarkers;
            ErrorsCount = validationReport.ErrorsCount;
            WarningCount = validationReport.WarningsCount;
        }

        public int BrokenMarkers
        {
            get { return _brokenMarkers; }
            set
            {
                if (value == _brokenMarkers) return;
                _brokenMarkers = value;
                RaisePropertyChanged(nameof(BrokenMarkers));
            }
        }

        public int ErrorsCount
        {
            get { return _errorsCount; }
            set
            {
                if (value == _errorsCount) return;
                _errorsCount = value;
                RaisePropertyChanged(nameof(ErrorsCount));
            }
        }

        public int WarningCount
        {
            get { return _warningCount; }
            set
            {
                if (value == _warningCount) return;
                _warningCount = value;
                RaisePropertyChanged(nameof(WarningCount));
            }
        }

        public IMedia Media
        {
            get { return _media; }
            private set
            {
                // Static Equals handles null on either side, so setting null over null does
                // nothing.
                if (Equals(value, _media)) return;
                _media = value;
                RaisePropertyChanged(nameof(Media));
                RaisePropertyChanged(nameof(MediaTypeCode));
                RaisePropertyChanged(nameof(MediaColorCode));
                RaisePropertyChanged(nameof(MediaColor));
                RaisePropertyChanged(nameof(MediaDimensions));
                RaisePropertyChanged(nameof(MediaFamilyName));
                RaisePropertyChanged(nameof(MediaCode));
                // Makes the catalog command re-query CanOpenCatalogCTag, whose answer depends on
                // Media.
                _openCatalogCardCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Document
        /// </summary>
        public IMarkingDocument Document
        {
            get { return _document; }
        }

        /// <summary>
        /// Media type code
        /// </summary>
        public string MediaTypeCode => Media?.MediaDimension?.Code;

        public string MediaColorCode => Media?.Color?.MediaColorCode;

        public string MediaFamilyName => Media?.Family?.Name;

        /// <summary>
        /// Passes the dimension, possibly null, to each builder's IsSupported in turn; null when no
        /// builder accepts it.
        /// </summary>
        public string MediaDimensions => _descriptionBuilders.FirstOrDefault(i => i.IsSupported(Media?.MediaDimension))?.Build(Media?.MediaDimension);

        public IMediaColor MediaColor => Media?.Color;

        /// <summary>
        /// Falls back to the unsupported-media text when there is no media or it has no code.
        /// </summary>
        public string MediaCode => Media?.Code ?? Resources.UnsupportedMedia;

        /// <summary>
        /// Existing markers count
        /// </summary>
        public int? MarkersCount
        {
            get { return _markersCount; }
            set
            {
                if (value == _markersCount) return;
                _markersCount = value;
                RaisePropertyChanged(nameof(MarkersCount));
            }
        }

        /// <summary>
        /// Last modification log
        /// </summary>
        public IMarkingDocumentLog LastLog
        {
            get { return _lastLog; }
            set
            {
                // Reference comparison on the log object.
                if (value == _lastLog) return;
                _lastLog = value;
                RaisePropertyChanged(nameof(LastModificationDate));
                RaisePropertyChanged(nameof(LastModificationUser));
                RaisePropertyChanged(nameof(LastModificationMachineName));
                RaisePropertyChanged(nameof(LastLog));
            }
        }

        /// <summary>
        /// Last modification date
        /// </summary>
        public DateTime? LastModificationDate => LastLog?.CreationDate;

        /// <summary>
        /// User who performed last document modification
        /// </summary>
        public string LastModificationUser => LastLog?.UserName;

        /// <summary>
        /// Machine that was used for last modification
        /// </summary>
        public string LastModificationMachineName => LastLog?.MachineName;

        public string Name
        {
            get { return _name; }
            set
            {
                if (value == _name)
                    return;
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Copies the edited name into the document and returns that same document instance for
        /// saving.
        /// </summary>
        public override object ObjectForSave()
        {
            var md = Document;
            Document.Name = Name;
            return md;
        }

        /// <summary>
        /// Editing needs both a writable solution and an enabled node, so a node for an unsupported
        /// printer or missing media never enters edit mode.
        /// </summary>
        protected override bool CanEdit => _isEditable && IsEnabled;
    }
}

/*
 * Runs a large ribbon button whose popup lets the user drill down through media pages, with a
 * stack for going back. Selecting a marking document loads its media and image path. When the
 * document's device differs from the last one, it also rebuilds the root media-type page from that
 * device's Marker media, clears the history, and publishes the document's media if that media is
 * in the list. SelectCommand pushes the current page and shows the chosen one. GoBackCommand and
 * closing the popup each pop one page, and a ChangedMediaEvent refreshes the shown media and
 * closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Core.Events;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Ribbon.Properties;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Ribbon.ViewModels.MediaSelector
{
	public class RibbonMediaSelectorNavigatorViewModel : RibbonButtonViewModel
	{
		private const string DefaultImageUri = @"/Ralsalor.Resources;component/Images/selectedMediaGallery_32.png";
		private const string ProductImagesLocation = @"/Ralsalor.Resources;component/Images/ProductRenders/Medium";
		private const string ImageNotFoundImage = @"/Ralsalor.Resources;component/Images/ProductRenders/Medium/empty.png";

		/// <summary>
		/// Page shown in the popup; it stays null until a document is selected, and a null document
		/// resets it to null.
		/// </summary>
		private IRibbonMediaNavigationViewModel _currentViewModel;

		private readonly IEventAggregator _eventAggregator;
		private readonly IMediaRepository _mediaRepository;
		private readonly Func<IRibbonMediaTypeSelectorViewModel> _createRibbonMediaTypeSelectorViewModel;

		public IRibbonMediaNavigationViewModel CurrentViewModel
		{
			get => _currentViewModel;
			set => SetProperty(ref _currentViewModel, value);
		}

		private IMedia _selectedMedia;
		public IMedia SelectedMedia
		{
			get => _selectedMedia;
			set => SetProperty(ref _selectedMedia, value);
		}

		private string _imageName;
		public string ImageName
		{
			get => _imageName;
			set => SetProperty(ref _imageName, value);
		}

		private bool _isMediaSelectorPopupOpened;
		public bool IsMediaSelectorPopupOpened
		{
			get => _isMediaSelectorPopupOpened;
			set
			{
				// SetProperty runs this callback only when the value actually changes, so only a
				// real close pops a page, and each close pops a single level rather than returning
				// to the root.
				SetProperty(ref _isMediaSelectorPopupOpened, value, () =>
				{
					if (!_isMediaSelectorPopupOpened)
						ExecuteGoBack();
				});
			}
		}

		/// <summary>
		/// Holds the earlier pages: OnSelect pushes, ExecuteGoBack pops, and a document change
		/// clears it.
		/// </summary>
		private readonly Stack<IRibbonMediaNavigationViewModel> _history;

		public RibbonMediaSelectorNavigatorViewModel(
			IEventAggregator eventAggregator,
			IMediaRepository mediaRepository,
			Func<IRibbonMediaTypeSelectorViewModel> createRibbonMediaTypeSelectorViewModel)
			: base(
				text: Properties.Resources.MarkerSetSelectedMedia,
				size: ButtonSize.Large,
				image: DefaultImageUri,
				command: null)
		{
			_eventAggregator = eventAggregator;
			_mediaRepository = mediaRepository;
			_createRibbonMediaTypeSelectorViewModel = createRibbonMediaTypeSelectorViewModel;
			_history = new Stack<IRibbonMediaNavigationViewModel>();

			SelectCommand = new DelegateCommand<IRibbonMediaNavigationViewModel>(OnSelect);
			GoBackCommand = new DelegateCommand(ExecuteGoBack);

			// Through the null-conditional, a null event from GetEvent means no subscription is
			// made and no exception is thrown.
			eventAggregator.GetEvent<SelectedMarkingDocumentEvent>()
						   ?.Subscribe(OnSelectedMarkingAreaChanged);

			eventAggregator.GetEvent<ChangedMediaEvent>()
						   ?.Subscribe(OnChangeMedia);
		}

		private void OnChangeMedia(ChangedMediaData e)
		{
			SelectedMedia = e.Media;
			ImageName = GetImageName(e.Media);

			// If the popup was open, the next line triggers the close callback and pops a second
			// page, so two levels are unwound in total.
			ExecuteGoBack();
			IsMediaSelectorPopupOpened = false;
		}

		public DelegateCommand<IRibbonMediaNavigationViewModel> SelectCommand { get; set; }

		public DelegateCommand GoBackCommand { get; set; }

		private void OnSelect(IRibbonMediaNavigationViewModel viewModel)
		{
			if (viewModel == null)
				return;

			// A null current page is never pushed, so the stack holds only real pages.
			if (CurrentViewModel != null)
				_history.Push(CurrentViewModel);

			CurrentViewModel = viewModel;
		}

		public void ExecuteGoBack()
		{
			// With an empty history this does nothing, leaving the current page as it is.
			if (_history.Count <= 0)
				return;

			CurrentViewModel = _history.Pop();
		}

		/// <summary>
		/// The value -1 means no device yet. For example, after two documents on device 3 in a row,
		/// the second only refreshes the media and image and keeps the navigation.
		/// </summary>
		private int _previousDevice = -1;
		private readonly object _locker = new object();

		private void OnSelectedMarkingAreaChanged(IMarkingDocument markingDocument)
		{
			lock (_locker)
			{
				// Resetting _previousDevice makes the next non-null document rebuild the pages
				// even if its device matches the last one.
				if (markingDocument == null)
				{
					_previousDevice = -1;

					SelectedMedia = null;
					ImageName = GetImageName(null);

					_history.Clear();
					CurrentViewModel = null;
					return;
				}

				SelectedMedia = _mediaRepository.GetById(markingDocument.MediaId);
				ImageName = GetImageName(SelectedMedia);

				if (markingDocument.DeviceId == _previousDevice)
					return;

				_previousDevice = markingDocument.DeviceId;

				// Keeps only media for this device whose SupportedApp flags include Marker.
				var linkedMedias = _mediaRepository
								   .GetBySupportedPrinterIds(new[] {markingDocument.DeviceId})
								   .Where(e => e.SupportedApp.HasFlag(SupportedApp.Marker))
								   .ToList();

				// Sorting before grouping matters because GroupBy keeps source order. Media inside
				// each type come sorted by dimension code, and the types come in order of their
				// lowest code.
				var mediaTypesWithMedias = linkedMedias
										  .OrderBy(e => e.MediaDimension.Code)
										  .GroupBy(e => e.MediaDimension.MediaType)
										  .ToList();

				var item = _createRibbonMediaTypeSelectorViewModel();
				item.Initialize(Properties.Resources.MarkerSetSelectedMedia, mediaTypesWithMedias);

				// Clearing the history means Back can never return to pages built for the previous
				// device.
				_history.Clear();
				CurrentViewModel = item;

				// Nothing is published if the document's media is not among the device's Marker media.
				var defaultMedia = linkedMedias.FirstOrDefault(e => e.Id == markingDocument.MediaId);
				if (defaultMedia != null)
				{
					_eventAggregator.GetEvent<SelectedMediaEvent>().Publish(defaultMedia);
				}
			}

		}

		/// <summary>
		/// Null media or a blank ImageName gives the placeholder image; ImageName "abc" gives
		/// ProductImagesLocation + "/abc.png".
		/// </summary>
		private static string GetImageName(IMedia e)
		{
			return !string.IsNullOrWhiteSpace(e?.ImageName)
				? $"{ProductImagesLocation}/{e.ImageName}.png"
				: ImageNotFoundImage;
		}
	}
}

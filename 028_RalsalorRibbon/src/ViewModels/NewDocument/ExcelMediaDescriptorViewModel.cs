/*
 * Supports a cascading device, media type, dimension and color choice over a fixed media list. The
 * device list is built once in the constructor. Each selection change clears the lists below it
 * and refills the next list from media matching every choice made so far, then publishes
 * RefreshExcelFileImportCommandsEvent so import commands can re-check. A color change only
 * publishes that event.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Ribbon.Events;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Ribbon.ViewModels.NewDocument
{
	public class ExcelMediaDescriptorViewModel : BindableBase, IExcelMediaDescriptorViewModel
	{
		#region Binding Properties

		private NamedValueWithId? _selectedDevice;
		private NamedValueWithId? _selectedMediaType;
		private NamedValueWithId? _selectedMediaDimension;
		private NamedValueWithId? _selectedMediaColor;
		
		private readonly string _description;
		private readonly ObservableCollection<NamedValueWithId> _availableDevices;
		private readonly ObservableCollection<NamedValueWithId> _availableMediaTypes;
		private readonly ObservableCollection<NamedValueWithId> _availableMediaDimensions;
		private readonly ObservableCollection<NamedValueWithId> _availableMediaColors;

		#endregion

		private readonly IEventAggregator _eventAggregator;
		private readonly IList<IMedia> _medias;

		public ExcelMediaDescriptorViewModel(IEventAggregator eventAggregator, string description, IList<IMedia> medias)
		{
			_eventAggregator = eventAggregator;
			_medias = medias;

			_description = description;

			_availableDevices = new ObservableCollection<NamedValueWithId>();
			// Distinct relies on the device objects' equality; the devices are ordered by Id and
			// shown by Code.
			_availableDevices.AddRange(medias
									  .SelectMany(m => m.Devices)
									  .Distinct()
									  .OrderBy(d => d.Id)
									  .Select(d => new NamedValueWithId(d.Id, d.Code)));

			_availableMediaTypes = new ObservableCollection<NamedValueWithId>();
			_availableMediaDimensions = new ObservableCollection<NamedValueWithId>();
			_availableMediaColors = new ObservableCollection<NamedValueWithId>();
		}

		#region Properties

		public string Description => _description;
		public ObservableCollection<NamedValueWithId> AvailableDevices => _availableDevices;
		public ObservableCollection<NamedValueWithId> AvailableMediaTypes => _availableMediaTypes;
		public ObservableCollection<NamedValueWithId> AvailableMediaDimensions => _availableMediaDimensions;
		public ObservableCollection<NamedValueWithId> AvailableMediaColors => _availableMediaColors;

		public NamedValueWithId? SelectedDevice
		{
			get => _selectedDevice;
			set => SetProperty(ref _selectedDevice, value, OnDeviceChange);
		}

		public NamedValueWithId? SelectedMediaType
		{
			get => _selectedMediaType;
			set => SetProperty(ref _selectedMediaType, value, OnMediaTypeChange);
		}

		public NamedValueWithId? SelectedMediaDimension
		{
			get => _selectedMediaDimension;
			set => SetProperty(ref _selectedMediaDimension, value, OnMediaDimensionChange);
		}

		public NamedValueWithId? SelectedMediaColor
		{
			get => _selectedMediaColor;
			set => SetProperty(ref _selectedMediaColor, value, OnRefreshImportCommand);
		}

		#endregion

		#region Events

		/// <summary>
		/// A new device invalidates all three lower lists, so they are emptied before the types are
		/// refilled.
		/// </summary>
		private void OnDeviceChange()
		{
			AvailableMediaTypes.Clear();
			AvailableMediaDimensions.Clear();
			AvailableMediaColors.Clear();

			// Types come from media that list the selected device, are de-duplicated as type
			// objects, and are sorted by Id.
			AvailableMediaTypes.AddRange(_medias
										.Where(e => e.Devices.Any(d => d.Id == _selectedDevice?.Id))
										.Select(e => e.MediaDimension.MediaType)
										.Distinct()
										.OrderBy(d => d.Id)
										.Select(d => new NamedValueWithId(d.Id, d.Code)));

			OnRefreshImportCommand();
		}

		private void OnMediaTypeChange()
		{
			AvailableMediaDimensions.Clear();
			AvailableMediaColors.Clear();

			// The same dimension can appear on several media, so Distinct relies on
			// NamedValueWithId equality to collapse them. Unlike the other lists, this one is
			// sorted by Name, which is the dimension code.
			AvailableMediaDimensions.AddRange(_medias
											 .Where(e => e.Devices.Any(d => d.Id == _selectedDevice?.Id) &&
														 e.MediaDimension.MediaType.Id == _selectedMediaType?.Id)
											 .Select(e => new NamedValueWithId(e.MediaDimension.Id, e.MediaDimension.Code))
											 .Distinct()
											 .OrderBy(d => d.Name));

			OnRefreshImportCommand();
		}

		private void OnMediaDimensionChange()
		{
			AvailableMediaColors.Clear();

			// Filtering on the dimension Id alone is enough here, with no type check, because each
			// media's dimension carries its own type.
			AvailableMediaColors.AddRange(_medias
										 .Where(e => e.Devices.Any(d => d.Id == _selectedDevice?.Id) &&
													 e.MediaDimension.Id == _selectedMediaDimension?.Id)
										 .Select(e => e.Color)
										 .Distinct()
										 .Select(e => new NamedValueWithId(e.Id, e.MediaColorCode))
										 .OrderBy(d => d.Id));

			OnRefreshImportCommand();
		}

		/// <summary>
		/// Publishes an event with no payload, so listeners have to read the current selections
		/// themselves.
		/// </summary>
		private void OnRefreshImportCommand()
		{
			_eventAggregator.GetEvent<RefreshExcelFileImportCommandsEvent>().Publish();
		}

		#endregion
	}
}

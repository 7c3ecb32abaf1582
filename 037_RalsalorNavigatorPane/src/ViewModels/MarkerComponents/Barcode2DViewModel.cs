/*
 * Adds a bindable bitmap and an extended Refresh to the shared barcode view model for a 2D barcode
 * marker component. Refresh runs the base refresh, then stops early unless the settings are
 * barcode settings, the component is not hidden and the data source service returns a reader.
 * Otherwise the reader evaluates this component against the marking document, the navigator
 * service is told about the marker's printer, and the variable and fixed flags are recomputed from
 * the settings.
 */
using System;
using System.Windows.Media.Imaging;
using Ralsalor.Business.Command;
using Ralsalor.Business.Service;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Prism.Events;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
	public class Barcode2DViewModel : BarcodeComponentViewModel, IBarcode2DViewModel
	{
		private BitmapImage _imageData;

		/// <summary>
		/// A separate copy of the service also handed to the base class, so Refresh can get readers
		/// and classify the settings.
		/// </summary>
		private readonly IComponentDataSourceService _componentDataSourceService;

		public Barcode2DViewModel(IEventAggregator eventAggregator,
			INavigatorManagementService navigatorManagementService,
			IAddRemoveMarkerService addRemoveMarkerService,
			IComponentDataSourceService componentDataSourceService,
			Func<ISetFixedTextCommand> createSetFixedTextCommand
		)
			: base(eventAggregator, navigatorManagementService, addRemoveMarkerService, componentDataSourceService, createSetFixedTextCommand)
		{
			_componentDataSourceService = componentDataSourceService;
		}

		public BitmapImage ImageData
		{
			get { return _imageData; }
			set
			{
				// Assigning the same image again raises no PropertyChanged.
				if (Equals(value, _imageData)) return;
				_imageData = value;
				RaisePropertyChanged(nameof(ImageData));
			}
		}

		public override string DataTemplateName => nameof(Barcode2DViewModel);

		public override void Refresh(bool updateRibbon)
		{
			base.Refresh(updateRibbon);
			// Other settings types get only the base refresh.
			if (!(Settings is IBarcodeSettings barcodeSettings)) return;
			if (IsHidden) return;
			// A missing reader skips evaluation, the printer notification and the flag updates
			// below.
			if (!(_componentDataSourceService.GetReader(barcodeSettings) is IComponentDataSourceReader dataSourceReader)) return;

			dataSourceReader.Evaluate(this, MarkingDocument);

			// Comes after Evaluate and before the flags are recomputed.
			NavigatorManagementService.PreRefresh(this.MarkerViewModel.PrinterId, this);

			IsVariable = _componentDataSourceService.IsVariable(Settings);
			IsFixed = _componentDataSourceService.IsFixed(Settings);
			//NOTE: If datasource is not editable (i.e. incremental) then make our fixed text equal to encoded value
			if (_componentDataSourceService.IsEditable(Settings) == false)
			{
				// Changes the text without going through the history path.
				SetTextNoHistory(EncodedText);
			}
		}
	}
}

/*
 * Pairs one marker controller's view and view model with a rotation angle and height that are
 * fixed at construction, as a single item in a preview list.
 */
using Ralsalor.Core.Controller;
using Ralsalor.Core.Views;
using Ralsalor.Printing.Models;

namespace Ralsalor.Printing.ZebraSeriesDevices.Model {
	public class PreviewItemViewModel : IPreviewItemViewModel {
		private readonly IMarkerController _markerController;
		private readonly int _rotateAngle;
		private readonly int _height;

		public PreviewItemViewModel(IMarkerController markerController, int rotateAngle, int height) {
			_markerController = markerController;
			_rotateAngle = rotateAngle;
			_height = height;
		}

		/// <summary>
		/// View and ViewModel are read from the controller on every access rather than captured
		/// once, so they always reflect what the controller currently holds.
		/// </summary>
		public IMarkerView View => _markerController.View;
		public Core.ViewModels.IMarkerViewModel ViewModel => _markerController.ViewModel;
		public int RotateAngle => _rotateAngle;
		public int Height => _height;
	}
}

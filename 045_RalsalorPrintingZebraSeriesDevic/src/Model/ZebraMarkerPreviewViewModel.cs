/*
 * Builds a multi-marker preview by wrapping each given controller, in input order, as a preview
 * item with zero rotation and zero height. The single-marker base receives no controller of its
 * own.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.Models;

namespace Ralsalor.Printing.ZebraSeriesDevices.Model {
	public class ZebraMarkerPreviewViewModel : MarkerPreviewViewModel, IMultiMarkerPreviewViewModel {
		private readonly IList<IPreviewItemViewModel> _items;

		public ZebraMarkerPreviewViewModel(IList<IMarkerController> markerControllers, string dataTemplateName)
			: base((IMarkerController)null, dataTemplateName) {
			// Select runs once here, so later changes to the markerControllers list do not reach
			// Items, and an empty list yields no items.
			_items = new List<IPreviewItemViewModel>(markerControllers.Select(x => new PreviewItemViewModel(x, 0, 0)));
		}

		public IList<IPreviewItemViewModel> Items {
			get {
				return _items;
			}
		}
	}
}

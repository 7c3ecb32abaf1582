/*
 * Declares a modal dialog view model for editing a barcode. Init sets it up with the component
 * settings list, media height, maximum sizes, orientation, grid position and current barcode
 * settings.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.GridReliant.Navigator;
using System.Collections.Generic;
using System.Drawing;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
	public interface IEditBarcodeDialogViewModel : IModalDialogViewModel
	{
		void Init(IList<IComponentSettings> componentSettings, decimal mediaHeight, Size maxSizes, Orientation orientation, GridPosition gridPosition, IBarcodeSettings currentSettings);
	}
}

using Ralsalor.Common;
using Ralsalor.Core.Converters;
using Ralsalor.Core.Dialogs;
using Microsoft.Win32;
using Ralsalor.Common.Models;
using Norbeza.Core.Components.Renderers.Code.Barcode;
using Ralsalor.Core.Interaction;

namespace Ralsalor.Printing.MelsaRel.Services
{
	/// <summary>
	/// Opens an image for use in a marker.
	/// </summary>
	public interface IImageOpenService
	{
		/// <summary>
		/// Shows a file dialog to choose the image.
		/// </summary>
		BitmapDescription OpenImageFromDialog();
		BitmapDescription OpenImageFromFile(string fileName);
	}
}

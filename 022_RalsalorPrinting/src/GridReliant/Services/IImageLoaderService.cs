using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Common.ExtensionMethods;
using Ralsalor.Core.Interaction;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MelsaRel.Navigator;
using Ralsalor.Rendering.Drawing;
using Ralsalor.Printing.MelsaRel.Extensions;

namespace Ralsalor.Printing.MelsaRel.Services
{
	/// <summary>
	/// Loads an image from a file so that it fits inside a grid cell.
	/// </summary>
	public interface IImageLoaderService
	{
		/// <summary>
		/// The maximum sizes limit the result, the orientation sets how the cell lies, and the
		/// printer id selects printer-specific settings.
		/// </summary>
		ImageDescription LoadImageFromFile(int maxWidth, int maxHeight, Orientation orientation, int printerId, IImageSettings currentSettings);
	}
}

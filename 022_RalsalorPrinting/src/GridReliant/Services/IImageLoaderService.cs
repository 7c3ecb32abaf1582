/*
 * Declares a service that loads an image from a file, bounded by a maximum width and height, for a
 * given orientation, printer id and current image settings, and returns an image description.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Core.Interaction;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Rendering.Drawing;

namespace Ralsalor.Printing.GridReliant.Services
{
	public interface IImageLoaderService
	{
		ImageDescription LoadImageFromFile(int maxWidth, int maxHeight, Orientation orientation, int printerId, IImageSettings currentSettings);
	}
}

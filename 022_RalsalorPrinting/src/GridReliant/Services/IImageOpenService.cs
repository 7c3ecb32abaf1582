/*
 * Declares a service that opens an image either through a dialog or from a named file, returning a
 * bitmap description.
 */
using Ralsalor.Common;
using Microsoft.Win32;
using Ralsalor.Common.Models;
using Ralsalor.Core.Interaction;

namespace Ralsalor.Printing.GridReliant.Services
{
	public interface IImageOpenService
	{
		BitmapDescription OpenImageFromDialog();
		BitmapDescription OpenImageFromFile(string fileName);
	}
}

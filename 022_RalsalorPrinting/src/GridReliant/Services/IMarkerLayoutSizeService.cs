/*
 * Declares a service that gives a marker layout's width and height as integers from a media
 * dimension and a marker orientation, one value per call.
 */
using Norbeza.Core.Components.Models;
using Norbeza.Core.Components.Models.Ralsalor;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using System.Windows;

namespace Ralsalor.Printing.GridReliant.Services
{
	public interface IMarkerLayoutSizeService
	{
		int GetWidth(IMediaDimension dimension, MarkerOrientation orientation);
		int GetHeight(IMediaDimension dimension, MarkerOrientation orientation);
	}
}

/*
 * Forwards image loading to the image loader service and barcode parameter editing to the barcode
 * loader service, adding no logic of its own.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.Services
{
	public class CellTypeLoaderService : ICellTypeLoaderService
	{
		private readonly IImageLoaderService _imageLoaderService;
		private readonly IBarcodeLoaderService _barcodeLoaderService;

		public CellTypeLoaderService(IImageLoaderService imageLoaderService, IBarcodeLoaderService barcodeLoaderService)
		{
			_imageLoaderService = imageLoaderService;
			_barcodeLoaderService = barcodeLoaderService;
		}

		public ImageDescription LoadImageFromFile(int maxWidth, int maxHeight, Orientation orientation, int printerId, IImageSettings currentSettings)
		{
			// Returns whatever the image loader gives for these size limits, orientation, printer
			// and current settings.
			return _imageLoaderService.LoadImageFromFile(maxWidth, maxHeight, orientation, printerId, currentSettings);
		}

		public void LoadBarcodeParameters(IList<IComponentSettings> componentSettings, decimal mediaHeight, System.Drawing.Size maxSizes, Orientation orientation, GridPosition gridPosition, IBarcodeSettings currentSettings)
		{
			// All arguments go unchanged to SetBarcodeParameters, which opens the barcode editing
			// dialog.
			_barcodeLoaderService.SetBarcodeParameters(componentSettings, mediaHeight,
				maxSizes, orientation, gridPosition, currentSettings);
		}
	}
}

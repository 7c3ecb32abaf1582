/*
 * Declares a modal dialog view model for editing an image. Initialize takes the grid cell size,
 * orientation, printer id and current settings. OutputImage holds a GDI+ bitmap beside the color,
 * black sampling, auto size and source path options.
 */
using Ralsalor.Common.Models;
using Ralsalor.Core.Interaction;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
	public interface IEditImageDialogViewModel : IModalDialogViewModel
	{
		string Title { get; }
		System.Drawing.Bitmap OutputImage { get; set; }
		void Initialize(int gridCellWidth, int gridCellHeight, Orientation orientation, int printerId, IImageSettings currentSettings);
		bool PreserveColorImage { get; set; }
		int BlackSamplingLevel { get; set; }
		bool AutoSize { get; set; }
		string SourcePath { get; set; }
	}
}

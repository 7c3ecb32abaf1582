using System.Windows;
using Ralsalor.Common.Models;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.MarkerComponents.ImageSource;
using Ralsalor.Core.Controller;
using Ralsalor.Core.ViewModels.ImageSource;
using Ralsalor.Core.MarkerComponents.Fields;
using Ralsalor.Rendering.Drawing;
using Ralsalor.Printing.MelsaRel.Navigator;
using Ralsalor.Printing.MelsaRel.ViewModel;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Renderers.Code.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Core.Components.Renderers.Abstract;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Enums.Ralsalor;
using Norbeza.Core.Components.Models.Ralsalor.Barcode;
using Norbeza.Core.Components.Models;
using Norbeza.Core.Components.Models.Ralsalor.Code;
using Ralsalor.Common.Constants;

namespace Ralsalor.Printing.MelsaRel.Services.CellContentGenerators
{
	/// <summary>
	/// One generator per kind of cell content; the caller picks the first whose IsSupported returns
	/// true.
	/// </summary>
	public interface ICellContentGenerator
	{
		bool IsSupported(IGridComponentSettings settings);
		/// <summary>
		/// Builds the WPF element shown in a grid cell for the given settings.
		/// </summary>
		FrameworkElement GenerateContent(IGridComponentSettings settings);
	}
}

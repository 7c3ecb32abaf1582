/*
 * Declares a generator that builds the WPF element shown in a grid cell from the cell's component
 * settings. IsSupported reports whether this generator handles those settings, so a caller can
 * test it before asking GenerateContent for the element.
 */
using System.Windows;
using Ralsalor.Common.Models;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Controller;
using Ralsalor.Rendering.Drawing;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.ViewModel;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models;

namespace Ralsalor.Printing.GridReliant.Services.CellContentGenerators
{
	public interface ICellContentGenerator
	{
		bool IsSupported(IGridComponentSettings settings);
		FrameworkElement GenerateContent(IGridComponentSettings settings);
	}
}

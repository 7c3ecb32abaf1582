/*
 * Declares a factory that renders a text box component to a BitmapImage. It uses the component's
 * settings, text line information, a decimal horizontal scale, a brush and an integer image
 * expansion factor.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Core.Models;
using Ralsalor.Domain.Entities;
using System.Windows.Media.Imaging;

namespace Ralsalor.Printing.GridReliant.Services
{
	public interface ITextBoxComponentImageFactory
	{
		BitmapImage CreateFor(ITextBoxSettings settings, ITextLinesInformation textLinesInformation, decimal scaleX, IGraphicsBrush brush, int imageExpandFactor);
	}
}

using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Norbeza.Core.Components.Enums;
using Ralsalor.Common;
using Ralsalor.Common.Models;
using Ralsalor.Core.Models;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.Services
{
	/// <summary>
	/// Writes one kind of frame line into a stream geometry.
	/// </summary>
	public interface IFrameGeometryWriter
	{
		/// <summary>
		/// Lets the caller choose the writer that handles the given frame line.
		/// </summary>
		bool IsSupported(FrameLine frameLineToPrint);
		/// <summary>
		/// The two matrices hold frame lines by row and by column of the grid; rotatedBackSide is
		/// set when the back side is printed rotated; the front side leaves it out.
		/// </summary>
		void WriteFor(StreamGeometryContext ctx, IMarkerGridDimension gridDimension, IList<IFrameLineModel[]> horizontalMatrix, IList<IFrameLineModel[]> verticalMatrix, MarginDescription marginDescription, bool rotatedBackSide = false);
	}
}

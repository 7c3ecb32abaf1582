/*
 * Declares a repairer that fixes missing frames in a two-dimensional grid of component settings.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Printing.GridReliant.Services.MediaChangeServices
{
	public interface IMissingFrameRepairer
	{
		void Repair(IGridComponentSettings[,] settingsMatrix);
	}
}

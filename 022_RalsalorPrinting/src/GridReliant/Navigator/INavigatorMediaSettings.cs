/*
 * Exposes two read-only navigator media settings: whether the front side is duplicated on the back
 * side, and the layout rotation angle as an integer.
 */
using System.Windows;
using System.Windows.Controls;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.Navigator
{
	public interface INavigatorMediaSettings
	{
		bool DuplicateFrontOnBackSide { get; }
		int LayoutRotationAngle { get; }
	}
}

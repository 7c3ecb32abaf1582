/*
 * Code-behind that loads the markup of this WPF Border.
 */
using System.Windows.Controls;

namespace Ralsalor.NavigatorPane.Views.MarkerComponents
{
	public partial class Barcode2DView : Border
	{
		public Barcode2DView()
		{
			InitializeComponent();
		}
	}
}

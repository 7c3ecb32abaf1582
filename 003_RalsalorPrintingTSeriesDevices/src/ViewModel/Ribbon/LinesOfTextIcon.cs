/*
 * A large ribbon radio button that shows only an image and carries a nullable LinesOfTextActions
 * value as its command parameter.
 */
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Norbeza.Core.Components.Models.Ralsalor;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Telerik.Windows.Controls.RibbonView;

namespace Ralsalor.Printing.TSeriesDevices.ViewModel.Ribbon
{
    public class LinesOfTextIcon : RibbonRadioItemViewModel<LinesOfTextActions?>
    {
        /// <summary>
        /// Both text arguments passed to the base are empty.
        /// </summary>
        public LinesOfTextIcon(LinesOfTextActions? commandParameter, string image) :
            base(string.Empty, commandParameter, string.Empty, ButtonSize.Large, image)
        {

        }
    }
}

/*
 * Converts the selected layout grid cells into text cells. Any non-empty selection qualifies. The
 * settings service does the change one cell at a time, and each call gets the shared settings list
 * plus that cell's row and column. The class also supplies the localized tooltip and the icon
 * geometry shown for this conversion.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Printing.MkSeriesDevices.Navigator;
using Ralsalor.Printing.MkSeriesDevices.Properties;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class TextCellTypeConverter : BaseCellTypeConverter
    {
        /// <summary>
        /// Performs the actual per-cell conversion; this class only walks the selection and
        /// forwards the values.
        /// </summary>
        private readonly IMarkerComponentSettingsService _markerComponentSettingsService;

        public TextCellTypeConverter(IMarkerComponentSettingsService markerComponentSettingsService)
        {
            _markerComponentSettingsService = markerComponentSettingsService;
        }

        public override bool CanChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings)
        {
            // The existing cell types are not checked, so cells that are already text, or of any
            // other type, pass as long as one is selected. An empty selection turns the conversion
            // off.
            return selectedCells.Count > 0;
        }

        public override void ChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings,
                                            decimal mediaHeight, int area, IFrameSettings frameSettings, INavigatorViewModelCore navigatorViewModelCore)
        {
            // Each call gets the same markerComponentsSettings list, media height and area, and
            // only the row and column change. With three selected cells the service is called
            // three times, in the order of the selection list.
            foreach(var position in selectedCells)
                _markerComponentSettingsService.ChangeCellToText(markerComponentsSettings, mediaHeight, position.Row, position.Column, area);
        }

        /// <summary>
        /// Read from the project's strongly typed resources on each access, so the text follows the
        /// resource culture in effect when the tooltip is requested.
        /// </summary>
        public override string ToolTip => Resources.EditLayoutChangeToTextCellTooltip;

        /// <summary>
        /// Icon geometry as path markup data, returned verbatim for the view to draw; it is a
        /// constant and does not depend on the selection.
        /// </summary>
        public override string IconPath => @"m 1024.0399,454.92722 q 0,4.04309 -2.8879,6.35342 -2.8879,2.31033 -9.2413,3.1767 -6.0647,1.15517 -18.19391,1.15517 -12.99562,0 -19.06024,-1.15517 -5.77583,-0.86637 -8.37495,-3.1767 -2.31033,-2.31033 -2.31033,-6.35342 v -20.50419 q -15.88354,17.0387 -36.38773,26.56882 -20.21541,9.53012 -45.05148,9.53012 -20.5042,0 -37.83169,-5.48704 -17.0387,-5.19825 -29.74552,-15.59474 -12.41804,-10.68529 -19.34903,-26.28003 -6.931,-15.59474 -6.931,-36.38773 0,-22.52574 8.66375,-38.98686 8.95253,-16.7499 26.28002,-27.43519 17.61629,-10.97408 43.60752,-16.17232 25.99124,-5.19825 60.35743,-5.19825 h 25.12486 v -15.59474 q 0,-12.12924 -2.59913,-21.08178 -2.31033,-9.24133 -8.08616,-15.30595 -5.48704,-6.06462 -15.01716,-8.95254 -9.24133,-2.88791 -23.10332,-2.88791 -18.19386,0 -32.63344,4.04308 -14.15078,4.04308 -25.12486,8.95253 -10.97408,4.90946 -18.48266,8.95254 -7.21978,4.04308 -11.84045,4.04308 -3.1767,0 -5.77583,-2.02154 -2.31033,-2.02154 -4.04308,-5.77583 -1.44396,-3.75429 -2.31033,-9.24133 -0.86638,-5.48704 -0.86638,-12.12924 0,-8.95254 1.44396,-14.15078 1.44396,-5.19825 5.48704,-9.24133 4.04308,-4.33187 14.15078,-9.24133 10.10771,-5.19825 23.68091,-9.53012 13.5732,-4.33187 29.45673,-6.931 16.17233,-2.88791 33.21103,-2.88791 30.3231,0 51.69368,6.06462 21.65936,5.77583 35.52135,18.19387 13.86202,12.12924 20.21542,31.47827 6.3534,19.34903 6.3534,45.91785 z M 952.7084,344.60887 h -27.72399 q -17.61628,0 -30.03431,2.59912 -12.41804,2.59913 -20.21541,7.79737 -7.79737,5.19825 -11.55166,12.70683 -3.4655,7.21979 -3.4655,16.74991 0,16.17232 10.1077,25.41365 10.3965,9.24133 28.59036,9.24133 15.30595,0 28.01278,-7.79737 12.99562,-7.79737 26.28003,-22.81453 z m -195.80065,90.96932 q 3.4655,10.3965 4.33188,16.46112 0.86637,6.06462 -2.31034,9.24133 -3.1767,2.88791 -11.26286,3.4655 -8.08617,0.86637 -22.23695,0.86637 -14.72837,0 -23.10332,-0.57758 -8.08616,-0.28879 -12.41804,-1.44396 -4.33187,-1.44396 -6.06462,-3.75429 -1.73275,-2.31033 -2.88791,-6.06462 L 655.83073,378.68627 H 515.47805 l -23.6809,73.06425 q -1.15517,4.04308 -3.17671,6.93099 -1.73275,2.59913 -6.06462,4.33188 -4.04308,1.44395 -11.84045,2.02154 -7.50858,0.57758 -19.92661,0.57758 -13.28441,0 -20.79299,-0.86637 -7.50858,-0.86638 -10.3965,-4.04309 -2.88791,-3.46549 -2.02154,-9.53012 0.86638,-6.06462 4.33187,-16.17232 L 537.13742,103.46796 q 1.73275,-4.909456 4.04308,-7.797371 2.31033,-3.176707 7.21978,-4.620664 5.19825,-1.732749 14.15079,-2.021541 8.95254,-0.577583 23.6809,-0.577583 17.0387,0 27.1464,0.577583 10.10771,0.288792 15.59475,2.021541 5.77583,1.443957 8.08616,4.620664 2.59912,3.176706 4.33187,8.663741 z M 585.3656,161.51505 h -0.28879 l -52.84885,158.83533 h 105.98648 z";
    }
}

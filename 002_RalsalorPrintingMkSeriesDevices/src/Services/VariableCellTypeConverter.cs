/*
 * Converts one selected layout grid cell into a variable sequence cell. The conversion is only
 * allowed for a single cell that no existing variable sequence references. The cell type loader
 * service does the work itself and gets the navigator view model along with the layout values. A
 * cancellation raised by that service is absorbed, so backing out ends the command without an
 * error reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Printing.MkSeriesDevices.Properties;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class VariableCellTypeConverter : BaseCellTypeConverter
    {
        /// <summary>
        /// Builds or edits the sequence; this class only decides whether the change is allowed and
        /// passes the inputs along.
        /// </summary>
        private readonly ICellTypeLoaderService _cellTypeLoaderService;

        public VariableCellTypeConverter(ICellTypeLoaderService cellTypeLoaderService)
        {
            _cellTypeLoaderService = cellTypeLoaderService;
        }

        public override bool CanChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings)
        {
            // Zero or several selected cells rule out the conversion.
            if (selectedCells.Count != 1)
                return false;
            var gridComponentId = selectedCells.First().GridComponentSettings.Id;
            // Flattens the entries of every variable sequence and requires that none of them
            // points at the selected cell through ReferenceId. For example, if the cell's
            // component has Id 5 and any sequence holds an entry with ReferenceId 5, the result is
            // false. With no sequences at all, All over an empty set gives true.
            return markerComponentsSettings.OfType<IVariableSequenceSettings>().SelectMany(y => y.Sequence).All(z => z.ReferenceId != gridComponentId);
        }

        public override void ChangeCellType(IList<ILayoutGridButtonViewModel> selectedCells, IList<IComponentSettings> markerComponentsSettings,
                                            decimal mediaHeight, int area, IFrameSettings frameSettings, INavigatorViewModelCore navigatorViewModelCore)
        {
            // Single throws InvalidOperationException unless exactly one cell is selected, so
            // CanChangeCellType is expected to have returned true first.
            var gridComponent = selectedCells.Single();
            try
            {
                // The as-cast gives null when the cell is not already a variable sequence, so the
                // loader gets either the existing sequence settings or null.
                var variableSequenceSettings = gridComponent.GridComponentSettings as IVariableSequenceSettings;
                // The catch below also covers subclasses of OperationCanceledException such as
                // TaskCanceledException; every other exception reaches the caller.
                _cellTypeLoaderService.LoadSequence(navigatorViewModelCore, markerComponentsSettings, gridComponent, mediaHeight, area, variableSequenceSettings);
            }
            catch(OperationCanceledException)
            {
                //ignore
            }
        }

        /// <summary>
        /// Localized text from the project's strongly typed resources, looked up again on each
        /// read.
        /// </summary>
        public override string ToolTip => Resources.EditLayoutChangeToVariableSequenceCellTooltip;

        /// <summary>
        /// Icon geometry as path markup data, returned verbatim for the view to draw; like the
        /// tooltip, it does not depend on the selection.
        /// </summary>
        public override string IconPath => @"m 2132.5665,210.14611 q 0,10.39649 -0.5776,17.0387 -0.5776,6.6422 -1.7327,10.39649 -1.1552,3.75429 -3.1767,5.19825 -1.7328,1.44396 -4.6207,1.44396 -2.3103,0 -5.1983,-0.86638 -2.8879,-1.15516 -6.6422,-2.31033 -3.4655,-1.15516 -7.7973,-2.02154 -4.3319,-1.15517 -9.5301,-1.15517 -6.0647,0 -12.1293,2.59913 -6.0646,2.31033 -12.7068,7.50858 -6.3534,5.19824 -13.5732,13.86199 -6.931,8.66375 -15.0172,21.37057 v 160.56808 q 0,2.88791 -1.7327,5.19825 -1.7328,2.02154 -6.0646,3.4655 -4.0431,1.44395 -10.9741,2.02154 -6.931,0.86637 -17.6163,0.86637 -10.6853,0 -17.6163,-0.86637 -6.931,-0.57759 -11.2629,-2.02154 -4.043,-1.44396 -5.7758,-3.4655 -1.7327,-2.31034 -1.7327,-5.19825 V 186.17642 q 0,-2.88792 1.4439,-4.90946 1.444,-2.31033 5.1983,-3.75429 3.7543,-1.44396 9.5301,-2.02154 6.0646,-0.86638 15.0171,-0.86638 9.2414,0 15.306,0.86638 6.0646,0.57758 9.2413,2.02154 3.4655,1.44396 4.9095,3.75429 1.4439,2.02154 1.4439,4.90946 v 32.05585 q 10.1077,-14.43957 19.0603,-23.6809 8.9525,-9.53012 17.0387,-15.01716 8.0861,-5.48704 16.1723,-7.50858 8.0862,-2.31033 16.1723,-2.31033 3.7543,0 8.0862,0.57758 4.3319,0.28879 8.9525,1.44396 4.6207,0.86637 8.0862,2.31033 3.4655,1.15517 4.9094,2.59913 1.7328,1.44395 2.3104,3.1767 0.8663,1.73275 1.4439,4.90946 0.5776,2.88791 0.8664,8.95253 0.2888,6.06463 0.2888,16.46112 z m -238.253,234.4987 q 0,4.04309 -2.8879,6.35342 -2.8879,2.31033 -9.2414,3.1767 -6.0646,1.15517 -18.1938,1.15517 -12.9956,0 -19.0603,-1.15517 -5.7758,-0.86637 -8.3749,-3.1767 -2.3103,-2.31033 -2.3103,-6.35342 v -20.50419 q -15.8836,17.0387 -36.3878,26.56882 -20.2154,9.53012 -45.0514,9.53012 -20.5042,0 -37.8317,-5.48704 -17.0387,-5.19825 -29.7456,-15.59474 -12.418,-10.68529 -19.349,-26.28003 -6.931,-15.59474 -6.931,-36.38773 0,-22.52574 8.6638,-38.98685 8.9525,-16.74991 26.28,-27.4352 17.6163,-10.97408 43.6075,-16.17232 25.9912,-5.19825 60.3574,-5.19825 h 25.1249 v -15.59474 q 0,-12.12924 -2.5991,-21.08178 -2.3104,-9.24133 -8.0862,-15.30595 -5.487,-6.06462 -15.0172,-8.95254 -9.2413,-2.88791 -23.1033,-2.88791 -18.1938,0 -32.6334,4.04308 -14.1508,4.04308 -25.1249,8.95253 -10.9741,4.90946 -18.4826,8.95254 -7.2198,4.04308 -11.8405,4.04308 -3.1767,0 -5.7758,-2.02154 -2.3103,-2.02154 -4.0431,-5.77583 -1.444,-3.75429 -2.3103,-9.24133 -0.8664,-5.48703 -0.8664,-12.12924 0,-8.95254 1.444,-14.15078 1.4439,-5.19825 5.487,-9.24133 4.0431,-4.33187 14.1508,-9.24133 10.1077,-5.19825 23.6809,-9.53012 13.5732,-4.33187 29.4567,-6.931 16.1723,-2.88791 33.211,-2.88791 30.3231,0 51.6937,6.06462 21.6594,5.77583 35.5214,18.19387 13.862,12.12924 20.2154,31.47827 6.3534,19.34903 6.3534,45.91785 z M 1822.982,334.32646 h -27.724 q -17.6163,0 -30.0343,2.59912 -12.418,2.59913 -20.2154,7.79737 -7.7974,5.19825 -11.5517,12.70683 -3.4655,7.21979 -3.4655,16.74991 0,16.17232 10.1077,25.41365 10.3965,9.24133 28.5904,9.24133 15.3059,0 28.0128,-7.79737 12.9956,-7.79737 26.28,-22.81453 z m -275.5071,105.98648 q -1.444,4.90946 -3.7543,8.08616 -2.3103,2.88792 -7.5086,4.62067 -5.1982,1.44396 -14.1508,1.73275 -8.9525,0.57758 -23.3921,0.57758 -11.5516,0 -19.9266,-0.28879 -8.0861,0 -13.862,-0.57758 -5.7758,-0.57759 -9.5301,-1.73275 -3.4655,-1.15517 -6.0646,-2.88792 -2.3104,-1.73275 -3.7543,-4.04308 -1.1552,-2.59912 -2.3103,-6.35341 L 1332.0364,108.20271 q -3.4655,-10.396496 -4.3318,-16.461118 -0.5776,-6.064621 2.8879,-8.952537 3.7543,-3.176706 12.418,-3.754289 8.6638,-0.866375 24.2585,-0.866375 13.2844,0 20.793,0.577583 7.5086,0.577583 11.5516,2.021541 4.0431,1.443957 5.4871,4.331873 1.7327,2.887915 3.1767,7.219787 l 90.9693,288.213925 h 0.2888 l 89.2366,-286.769967 q 1.1551,-4.909456 2.8879,-7.797371 1.7327,-3.176707 5.7758,-4.909456 4.3319,-1.732749 12.1293,-2.310332 7.7973,-0.577583 21.3705,-0.577583 13.2844,0 20.5042,0.866375 7.5086,0.866374 10.1077,4.331872 2.888,3.176707 1.7328,9.241329 -0.8664,6.064621 -4.3319,16.172323 z";
    }
}

/*
 * Rotates the component settings of one area of a ladder layout, taking a computed grid dimension
 * as input and returning nothing.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Printing.MkSeriesDevices.Navigator;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface ILadderComponentsRotateService
    {
        void Rotate(IMarkerGridDimension gridDimension, IList<IComponentSettings> componentSettings, int area);
    }
}

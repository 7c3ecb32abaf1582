using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Printing.GridReliant.Services
{
    /// <summary>
    /// Turns the cells of one marker side, with their grid dimension, for sides printed rotated.
    /// </summary>
    public interface IAdvancedComponentsRotateService
    {
        void Rotate(IMarkerGridDimension gridDimension, IList<IComponentSettings> componentSettings, int area);
    }
}

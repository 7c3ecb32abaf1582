/*
 * Bundles the result of CreateTemplateCommandsSet: template command bytes, deserialized components
 * and grid dimension. On the early-return path Command is empty and GridDimension is null.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Markers.Navigator;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class TemplateResult
    {
        public TemplateResult(byte[] command, IList<IComponentSettings> components, IMarkerGridDimension gridDimension)
        {
            Command = command;
            Components = components;
            GridDimension = gridDimension;
        }

        public byte[] Command { get; }
        public IList<IComponentSettings> Components { get; }
        public IMarkerGridDimension GridDimension { get; }
    }
}

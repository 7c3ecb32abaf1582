/*
 * Read-only bundle of a template's printer command bytes, its component settings and its grid
 * dimension. GridDimension may be null, and CalculateContentWidth in ThermoPrintingService checks
 * for that before it sums the column sizes.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Printing.GridReliant.Thermo.Services {
    public class TemplateResult {
        private readonly byte[] command;
        private readonly IList<IComponentSettings> components;
        private readonly IMarkerGridDimension gridDimension;

        public TemplateResult(byte[] command, IList<IComponentSettings> components, IMarkerGridDimension gridDimension) {
            this.command = command;
            this.components = components;
            this.gridDimension = gridDimension;
        }

        public byte[] Command => command;

        public IList<IComponentSettings> Components => components;

        public IMarkerGridDimension GridDimension => gridDimension;
    }
}

/*
 * Declares the factory that CloudComponentsFactory implements. It builds cloud markers from a
 * template id map, single templates, and whole projects with an optional document ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Factories
{
    public interface ICloudComponentsFactory
    {
        ICloudMarker CreateMarker(IMarker marker, IDictionary<int, int> templateMap);

        ICloudMarkerTemplate CreateTemplate(IMarkerTemplate template);

        ICloudProject CreateProject(IProject project,
            Func<IList<IMarkingDocument>, IOrderedEnumerable<IMarkingDocument>> orderingFunction = null);

    }
}

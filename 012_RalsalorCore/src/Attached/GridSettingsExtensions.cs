/*
 * LINQ extension helpers that pick component settings out of a mixed sequence by interface type.
 * They return the single frame settings, or grid component settings filtered by area. Columns and
 * Rows reduce grid settings to the sorted, distinct column or row indexes they occupy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MarkerArea = Ralsalor.Core.MarkerComponents.MarkerArea;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Core.Attached
{
    public static class GridSettingsExtensions
    {
        public static IFrameSettings Frame(this IEnumerable<IComponentSettings> settings)
        {
            // Single throws if the sequence holds no IFrameSettings or more than one.
            return settings.OfType<IFrameSettings>().Single();
        }

        public static IEnumerable<IGridComponentSettings> Front(this IEnumerable<IComponentSettings> settings)
        {
            return ByArea(settings, MarkerArea.Front);
        }

        public static IEnumerable<IGridComponentSettings> Back(this IEnumerable<IComponentSettings> settings)
        {
            return ByArea(settings, MarkerArea.Back);
        }

        public static IEnumerable<IGridComponentSettings> ByArea(this IEnumerable<IComponentSettings> settings, int area)
        {
            // The filter is deferred, so the source is enumerated again each time the result is
            // enumerated.
            return settings.OfType<IGridComponentSettings>().Where(componentSettings => componentSettings.Area == area);
        }

        public static IEnumerable<IGridComponentSettings> GetGridSettings(this IEnumerable<IComponentSettings> settings)
        {
            return settings.OfType<IGridComponentSettings>();
        }

        public static IList<int> Columns(this IEnumerable<IGridComponentSettings> settings)
        {
            // For Col values 2, 0, 2, 1 this returns [0, 1, 2].
            return settings.Select(x => x.Col).Distinct().OrderBy(c => c).ToList();
        }

        public static IList<int> Rows(this IEnumerable<IGridComponentSettings> settings)
        {
            return settings.Select(x => x.Row).Distinct().OrderBy(c => c).ToList();
        }
    }
}

/*
 * Provides a single, lazily created catalogue of three printing resolutions, each pairing dots per
 * inch with dots per millimetre, and looks entries up by either value. The catalogue is created
 * when the nested holder is first touched through Instance.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Common.Models;

namespace Ralsalor.Core.Models
{
    public class Resolutions : IResolutions
    {
        private readonly IList<IResolution> _resolutions;
        
        public static Resolutions Instance => ResolutionsHolder.LazyInstance;

        private Resolutions()
        {
            _resolutions = new List<IResolution>
            {
                new Resolution(200, 8),
                new Resolution(300, 12),
                new Resolution(600, 24)
            };

            // Navigator is the middle entry: 300 dpi and 12 dots per millimetre.
            Navigator = _resolutions[1];
        }

        public IResolution GetByDpi(decimal dpi)
        {
            // Single throws when no entry matches, so only 200, 300 or 600 dpi are accepted. The
            // same holds for 8, 12 or 24 in GetByDpm.
            return _resolutions.Single(c => c.DotsPerInch.Equals(dpi));
        }

        public IResolution GetByDpm(decimal dpm)
        {
            return _resolutions.Single(c => c.DotsPerMillimeter == dpm);
        }

        public IResolution Navigator { get; }

        private class Resolution : IResolution
        {
            public Resolution(decimal dpi, decimal dpm)
            {
                DotsPerMillimeter = dpm;
                DotsPerInch = dpi;
                // This is computed exactly from dpi, e.g. 300 / 25.4 ≈ 11.81, which differs from
                // the stored DotsPerMillimeter of 12.
                MillimetersToDpiFactor = dpi / MillimeterToInch;
            }
            public decimal DotsPerMillimeter { get; }
            public decimal DotsPerInch { get; }
            public decimal MillimetersToDpiFactor { get; }
            
            private const decimal MillimeterToInch = 25.4m;
        }

        #region Holder

        private static class ResolutionsHolder
        {
            /// <summary>
            /// The explicit static constructor stops the runtime from initializing LazyInstance
            /// before the holder is first accessed.
            /// </summary>
            static ResolutionsHolder() { }
            internal static readonly Resolutions LazyInstance = new Resolutions();
        }

        #endregion
    }
}

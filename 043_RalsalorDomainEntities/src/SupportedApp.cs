using System;

namespace Ralsalor.Domain.Entities
{
    /// <summary>
    /// The values are powers of two, so one value can combine apps, e.g. 1 | 4 = 5 means both
    /// RalsalorCreator and MarkOnline.
    /// </summary>
    [Flags]
    public enum SupportedApp
    {
        RalsalorCreator = 1,

        NorbezaLabels = 2,

        MarkOnline = 4,

        // Names the desktop program's code reads the RalsalorCreator flag under.
        Ralsalor = RalsalorCreator,

        Marker = RalsalorCreator,

        RalsalorRibbon = RalsalorCreator
    }
}

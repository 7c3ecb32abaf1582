using System;

namespace Ralsalor.CompositePresentation.Services;

public abstract class RunHandler
{
    protected const string RalsalorProtocol = "ralsalor://";
    protected static readonly int GuidLength;

    static RunHandler()
    {
        Guid empty = Guid.Empty;
        // Guid.ToString() uses the "D" format, so this is 36: 32 hex digits plus 4 hyphens.
        GuidLength = empty.ToString().Length;
    }

    protected RunHandler()
    {
    }
}

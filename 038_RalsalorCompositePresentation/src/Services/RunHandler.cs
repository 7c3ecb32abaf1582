using System;

namespace Ralsalor.CompositePresentation.Services;

public abstract class RunHandler
{
    protected const string RalsalorProtocol = "ralsalor://";
    protected static readonly int GuidLength;

    static RunHandler()
    {
        // Guid.ToString() uses the "D" format, so this is 36: 32 hex digits plus 4 hyphens.
        GuidLength = Guid.Empty.ToString().Length;
    }

    protected RunHandler()
    {
    }
}

/*
 * Receives key/value messages on a background thread. When the value fully matches a pattern, a
 * resolved tick count is already past, verification succeeds and the parsed entry's stop date lies
 * ahead, it publishes false on a validity event.
 */
using Prism.Events;
using Prism.Ioc;
using Ralsalor.Core.Events;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

class KeyValidationGuard : ActivationHelper
{
    private readonly IEventAggregator eventAggregator;
    private readonly Regex keyPattern = new Regex(ResourceStrings.bnq(4941));

    public KeyValidationGuard()
    {
        eventAggregator = ContainerLocator.Current.Resolve<IEventAggregator>();
        eventAggregator.GetEvent<KeyMessageEvent>().Subscribe(OnKeyReceived, ThreadOption.BackgroundThread);
    }

    private void OnKeyReceived(KeyValuePair<string, string> e)
    {
        var matched = keyPattern.Match(e.Value);
        // A partial match is rejected, because the pattern must span the whole value.
        if (!matched.Success || matched.Length != e.Value.Length)
            return;

        long expirationTicks = ContainerLocator.Current.Resolve<long>();
        // The first four characters are parsed as the entry and appended to the verified text, and
        // the rest of the value is what gets verified.
        var domain = e.Value.Substring(0, 4);
        string licenseKey = e.Key + ResourceStrings.bnq(4954) + domain;
        // The conditions short-circuit, so verification and parsing run only once the tick count
        // is past.
        if (expirationTicks < DateTime.UtcNow.Ticks &&
            ContainerLocator.Current.Resolve<IMarkerCommandService>().Verify(e.Value.Substring(4), licenseKey) &&
            ContainerLocator.Current.Resolve<IEntryTextConverter>().ParseEntry(domain).StopDate > DateTime.Now)
        {
            Thread.Sleep(500);
            eventAggregator.GetEvent<ValidityChangedEvent>().Publish(false);
        }
    }
}

class KeyMessageEvent : CompositePresentationEvent<KeyValuePair<string, string>>
{
    public KeyMessageEvent()
    {
    }
}

class ValidityChangedEvent : CompositePresentationEvent<bool>
{
    public ValidityChangedEvent()
    {
    }
}

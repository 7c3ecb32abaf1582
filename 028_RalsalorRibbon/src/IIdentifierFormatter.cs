using System;

/// <summary>
/// Builds a machine identifier from an installation guid and the machine guid.
/// </summary>
internal interface IIdentifierFormatter
{
    string FormatId(Guid guid, string machineGuid);
}

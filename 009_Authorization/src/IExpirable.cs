/*
 * Declares one member: the point in time at which an implementer expires.
 */
using System;

internal interface IExpirable
{
    DateTimeOffset ExpiresAt { get; }
}

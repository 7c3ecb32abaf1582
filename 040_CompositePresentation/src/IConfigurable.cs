/*
 * Declares a contract for objects configured from a type name, version and culture.
 */
using System;

interface IConfigurable
{
    void Configure(string typename, Version version, System.Globalization.CultureInfo culture);
}

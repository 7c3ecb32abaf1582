/*
 * Identifies a grid component's cell by area, row and column, and groups such positions under a
 * shared locus number. SettingsPosition compares by value over all three coordinates, so it works
 * as a dictionary key or with Distinct.
 */
using System;
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Core.Services.MediaChangeServices;

public readonly struct SettingsPosition : IEquatable<SettingsPosition>
{
    public int Row { get; }
    public int Column { get; }
    public int Area { get; }

    public SettingsPosition(int row, int column, int area)
    {
        Row = row;
        Column = column;
        Area = area;
    }

    public SettingsPosition(IGridComponentSettings settings)
        : this(settings.Row, settings.Col, settings.Area)
    {
    }

    public override string ToString()
    {
        // Produces text like "A.1 R.2 C.3", with the area first.
        return $"A.{this.Area} R.{this.Row} C.{this.Column}";
    }

    public bool Equals(SettingsPosition other)
    {
        return Row == other.Row && Column == other.Column && Area == other.Area;
    }

    public override bool Equals(object obj)
    {
        return obj is SettingsPosition other && Equals(other);
    }

    public override int GetHashCode()
    {
        // Mixes the three fields with the multiplier 397 so positions that differ in one
        // coordinate usually hash apart; equal positions always hash alike, as Equals requires.
        return (Row * 397 ^ Column) * 397 ^ Area;
    }
}

public class LocusAreaInfo
{
    public int Locus { get; set; }
    /// <summary>
    /// Starts as an empty list, so a new instance never has null positions.
    /// </summary>
    public IList<SettingsPosition> Positions { get; set; } = new List<SettingsPosition>();
}

/*
 * Maps a component orientation to a rotation angle in degrees through a fixed lookup table.
 */
using Norbeza.Core.Components.Enums;
using System.Collections.Generic;

namespace Ralsalor.Core.Services
{
    public static class OrientationHelper
    {
        private static readonly
            IDictionary<Orientation, int> RotateAngleMap =
                new Dictionary<Orientation, int>
                {
                    {Orientation.Horizontal, 0},
                    {Orientation.Vertical, 270},
                    {Orientation.VerticalMirrored, 90},
                    {Orientation.HorizontalMirrored, 180}
                };

        public static int OrientationToRotateAngle(Orientation orientation)
        {
            // Any orientation not in the map throws KeyNotFoundException, so a new enum value
            // needs an entry there.
            return RotateAngleMap[orientation];
        }
    }
}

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
                    {Orientation.Landscape, 0},
                    {Orientation.RotateLeft, 270},
                    {Orientation.RotateRight, 90},
                    {Orientation.Flip180, 180}
                };

        public static int OrientationToRotateAngle(Orientation orientation)
        {
            // An orientation missing from the map throws KeyNotFoundException.
            return RotateAngleMap[orientation];
        }
    }
}

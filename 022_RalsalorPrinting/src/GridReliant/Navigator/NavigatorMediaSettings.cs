/*
 * Holds two fixed media options for the navigator: whether the front side is duplicated on the
 * back, and a layout rotation angle. Callers either pass the angle directly or let the second
 * constructor derive it from a marker orientation.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public class NavigatorMediaSettings : INavigatorMediaSettings
    {
        private readonly int layoutRotationAngle;
        private readonly bool duplicateFrontOnBackSide;

        /// <summary>
        /// The angle is stored exactly as given, with no range check, so values such as 450 or -90
        /// are kept unchanged.
        /// </summary>
        public NavigatorMediaSettings(bool duplicateFrontOnBackSide, int layoutRotationAngle)
        {
            this.duplicateFrontOnBackSide = duplicateFrontOnBackSide;
            this.layoutRotationAngle = layoutRotationAngle;
        }

        /// <summary>
        /// Only Vertical orientation rotates the layout, to 270 degrees; every other orientation
        /// gives 0.
        /// </summary>
        public NavigatorMediaSettings(bool duplicateFrontOnBackSide, MarkerOrientation orientation)
        {
            this.duplicateFrontOnBackSide = duplicateFrontOnBackSide;
            this.layoutRotationAngle = orientation == MarkerOrientation.Vertical ? 270 : 0;
        }

        public bool DuplicateFrontOnBackSide => duplicateFrontOnBackSide;

        public int LayoutRotationAngle => layoutRotationAngle;
    }
}

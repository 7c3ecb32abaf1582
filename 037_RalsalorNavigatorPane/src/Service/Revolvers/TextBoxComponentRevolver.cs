/*
 * Adjusts text box component settings when a grid is rotated. The base revolver handles the shared
 * grid part first, and then the text orientation moves one quarter-turn step.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.Service.Revolvers
{
    public class TextBoxComponentRevolver : GridComponentRevolver
    {
        public override bool IsSupported(IComponentSettings componentSettings)
        {
            return componentSettings is ITextBoxSettings;
        }

        public override void Revolve(IComponentSettings componentSettings, int angle, int rowsCount, int columnsCount)
        {
            base.Revolve(componentSettings, angle, rowsCount, columnsCount);

            ITextBoxSettings settings = (ITextBoxSettings) componentSettings;

            // The orientation is the only text box value changed here, and it changes after the
            // base revolve has run.
            settings.Orientation = Revolve(settings.Orientation, angle);
        }

        /// <summary>
        /// An angle of 0 steps forward through 0, 90, 180, 270 and back to 0. Every other angle
        /// steps backward. For example, 90 with angle 0 gives 180, and 90 with angle 90 gives 0.
        /// </summary>
        private static Orientation Revolve(Orientation orientation, int angle)
        {
            switch (orientation) {
                case Orientation.Angle0:
                    return angle == 0 ? Orientation.Angle90 : Orientation.Angle270;
                case Orientation.Angle180:
                    return angle == 0 ? Orientation.Angle270 : Orientation.Angle90;
                case Orientation.Angle90:
                    return angle == 0 ? Orientation.Angle180 : Orientation.Angle0;
                case Orientation.Angle270:
                    return angle == 0 ? Orientation.Angle0 : Orientation.Angle180;

                // Any value outside the four listed cases resets to Angle0.
                default:
                    return Orientation.Angle0;
            }
        }
    }
}

/*
 * Power and speed settings for GCode generation, plus an overscan fixed at 1.25 that callers
 * cannot change.
 */
namespace Ralsalor.Printing.EngravingDevices.Model
{
    /// <summary>
    /// GCode image generation options.
    /// </summary>
    public class GCodeOptions
    {
        public int PowerLevel { get; set; }

        public int Speed { get; set; }

        public decimal Overscan
        {
            get
            {
                return 1.25m;
            }
        }
    }
}

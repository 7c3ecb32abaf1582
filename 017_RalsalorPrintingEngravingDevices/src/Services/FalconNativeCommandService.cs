/*
 * Builds the byte sequences sent to a Falcon engraver and passes replies on to the response
 * parser. Fixed queries are arrays kept on the instance. Power, speed and movement commands are
 * formatted as ASCII text ending in a newline byte.
 */
using System.Globalization;
using Ralsalor.Printing.EngravingDevices.Model;
using System.Text;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public class FalconNativeCommandService : IFalconNativeCommandService
    {
        private readonly IFalconResponseParser falconResponseParser;

        /// <summary>
        /// The query methods below hand out these arrays as they are. A caller that changed one
        /// would change every later command from this instance.
        /// </summary>
        private readonly byte[] getGrblStatusCommand = new byte[] { 0x3f };
        private readonly byte[] getGrblSettingsCommand = new byte[] { 0x24, 0x24, WriteNewLineByte };
        private readonly byte[] getHomingCycleCommand = new byte[] { 0x24, 0x48, WriteNewLineByte };
        private readonly byte[] getAlarmLockKillCommand = new byte[] { 0x24, 0x78, WriteNewLineByte };
        private readonly byte[] getSystemInformationCommand = new byte[] { 0x24, 0x49, WriteNewLineByte }; // '$I'
        public static readonly byte WriteNewLineByte = (byte)'\n'; // 0x0a

        /// <summary>
        /// The format call only turns the doubled braces into single ones, giving the template
        /// "X{0}" plus a newline. Its extra argument has no placeholder to fill.
        /// </summary>
        private static readonly string qMovement =
          string.Format(CultureInfo.InvariantCulture, "X{{0}}" + '\n', (char)WriteNewLineByte);

        /// <summary>
        /// Likewise yields "G01 X{0}Y{1}M3 S0 G01 X{0}" plus a newline, where X is filled twice
        /// from the same argument.
        /// </summary>
        private static readonly string AbsoluteMovement =
          string.Format(CultureInfo.InvariantCulture, "G01 X{{0}}Y{{1}}M3 S0 G01 X{{0}}" + '\n', (char)WriteNewLineByte);

        public FalconNativeCommandService(IFalconResponseParser falconResponseParser)
        {
            this.falconResponseParser = falconResponseParser;
        }


        public byte[] PrinterStatusQuery() => getGrblStatusCommand;
        public byte[] PrinterInformationQuery() => getSystemInformationCommand;

        public byte[] PrinterGrblSettingsQuery() => getGrblSettingsCommand;

        public byte[] HomingCycleCommand() => getHomingCycleCommand;

        /// <summary>
        /// Unlike the other fixed commands, this one builds a new array on every call.
        /// </summary>
        public byte[] FeedHoldCommand() => new byte[] { 0x21 };

        public byte[] AlarmLockKillCommand() => getAlarmLockKillCommand;

        public byte[] SetInitialGrblSettingsCommand()
        {
            // Produces the text "$" followed by a newline, four times; the ending variant below
            // has three.
            var rawSettings = $"${(char)WriteNewLineByte}${(char)WriteNewLineByte}${(char)WriteNewLineByte}${(char)WriteNewLineByte}";
            return Encoding.ASCII.GetBytes(rawSettings);
        }

        public byte[] SetEndingGrblSettingsCommand()
        {
            var rawSettings = $"${(char)WriteNewLineByte}${(char)WriteNewLineByte}${(char)WriteNewLineByte}";
            return Encoding.ASCII.GetBytes(rawSettings);
        }

        public byte[] SetPowerLevel(int powerLevel)
        {
            // The level is multiplied by ten, so FalconPrintingService's level 60 becomes "S600"
            // and a level of 0 becomes "S0".
            var rawPowerLevel = $"S{(powerLevel * 10)}{(char)WriteNewLineByte}";
            return Encoding.ASCII.GetBytes(rawPowerLevel);
        }

        public byte[] SetSpeed(int speed)
        {
            var rawSpeed = $"F{speed}{(char)WriteNewLineByte}";
            return Encoding.ASCII.GetBytes(rawSpeed);
        }

        public byte[] MovementCommand(IMovement movement)
        {
            string rawMovement;

            // Only RapidMovement uses the two-axis template; for example, X 12.5 and Y 3 give "G01
            // X12.5Y3M3 S0 G01 X12.5". Any other movement sends only its X value. InvariantCulture
            // keeps a dot as the decimal separator.
            if (movement is RapidMovement rapidMovement)
            {
                rawMovement = string.Format(CultureInfo.InvariantCulture, AbsoluteMovement, rapidMovement.X, rapidMovement.Y);
                return Encoding.ASCII.GetBytes(rawMovement);
            }

            rawMovement = string.Format(CultureInfo.InvariantCulture, qMovement, movement.X);
            return Encoding.ASCII.GetBytes(rawMovement);
        }

        public FalconDeviceStatus ParsePrinterStatusResponse(byte[] response)
        {
            return falconResponseParser.Parse(response);
        }

        public FalconDeviceGrblSettings ParsePrinterGrblSettingsResponse(byte[] response)
        {
            return falconResponseParser.ParseGrblSettings(response);
        }

        public FalconDeviceInformation ParsePrinterInformationResponse(byte[] response)
        {
            return falconResponseParser.ParseSystemInformation(response);
        }
    }
}

using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Ralsalor.Printing.EngravingDevices.Model;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public class FalconResponseParser : IFalconResponseParser
    {
        /// <summary>
        /// PROCESS and SET-ID must be separate words on the same line. Only the digits after the
        /// colon are captured.
        /// </summary>
        private static readonly Regex IdRegularExpression = new Regex(
            @"\bPROCESS\b[^\r\n]*?\bSET-ID\b\s*:\s*([0-9]+)",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private const string VersionMarker = "VER:";
        private const string OptionsMarker = "OPT:";
        private const string SoftwareVersionMarker = "software versions:";

        public FalconDeviceStatus Parse(byte[] statusBytes)
        {
            //<Idle|WPos:107.379,-0.306,0.000|FS:33625,0,S2|Ov:53,100,100>
            var stringResponse = Encoding.ASCII.GetString(statusBytes);
            // Only the ends are trimmed, and '\n' is not among the trimmed characters.
            var statusResponse = stringResponse.Trim('\r', '<', '>');
            // Splitting on all three separators puts the state at index 0. For example,
            // "Idle|WPos:107.379,-0.306" puts the Y value "-0.306" at index 3.
            var splittedStatusResponse = statusResponse.Split('|', ':', ',');

            // Use Enum.TryParse to avoid an exception for unknown states
            bool parsedState = Enum.TryParse<GrblStates>(splittedStatusResponse[0], out var grblState);
            if (!parsedState)
            {
                grblState = GrblStates.Unknown; // Assign default or unknown state
            }

            return new FalconDeviceStatus
            {
                GrblState = grblState,
                IsPrinting = grblState != GrblStates.Idle && grblState != GrblStates.Alarm && grblState != GrblStates.Sleep && grblState != 0 && grblState != GrblStates.Hold,
                IsError = grblState == GrblStates.Alarm,
                IsRibbonValid = true,
                CurrentYPosition = (splittedStatusResponse.Length > 3) ?
                    decimal.Parse(splittedStatusResponse[3], CultureInfo.InvariantCulture) : -1M
            };
        }

        public FalconDeviceGrblSettings ParseGrblSettings(byte[] response)
        {
            var falconDeviceEepromSettings = new FalconDeviceGrblSettings();
            var grblSettings = Encoding.ASCII.GetString(response);

            // Only the exact text "$32=1" sets laser mode. Any other form reads as false.
            falconDeviceEepromSettings.IsLaserMode = grblSettings.Contains("$32=1");

            return falconDeviceEepromSettings;
        }

        /// <summary>
        /// Splitting only on LF leaves any CR at the end of each line. A trailing CR makes a
        /// "&lt;...&gt;" line fail the closing-bracket check below.
        /// </summary>
        private static readonly string NewLine = ((char)FalconNativeCommandService.WriteNewLineByte).ToString();

        /// <summary>
        /// Parses the reply to a Falcon identity command into version, options,
        /// software versions and the process set ID.
        ///
        /// Wire format example:
        ///     &lt;LF&gt;
        ///     VER:1.0 FAL08 20251201:  &lt;LF&gt;
        ///     OPT:V,15,128&lt;LF&gt;
        ///     software versions:     &lt;LF&gt;
        ///     VC 3.0&lt;LF&gt;
        ///     GRBL 1.1f&lt;LF&gt;
        ///     PROCESS   SET-ID: 20011&lt;LF&gt;
        ///     PROCESSDETAILS hwID: ...
        ///
        /// If a line starting with 'PROCESS' does not match the set ID pattern,
        /// or a second matching line is found, the ID is left empty.
        /// </summary>
        public FalconDeviceInformation ParseSystemInformation(byte[] response)
        {
            var falconDeviceInformation = new FalconDeviceInformation();

            // Null or empty input returns the new object without setting any of its fields.
            if (response == null || response.Length == 0)
                return falconDeviceInformation;

            var rawResponse = Encoding.ASCII.GetString(response);

            var infoTokens = rawResponse.Split(
                new[] { NewLine },
                StringSplitOptions.None);

            // ---------------------- VER ----------------------
            falconDeviceInformation.Version = ExtractPrefixedValue(infoTokens, VersionMarker);

            // ---------------------- OPT ----------------------
            falconDeviceInformation.Options = ExtractPrefixedValue(infoTokens, OptionsMarker);

            // ------------ software versions ------------
            falconDeviceInformation.SoftwareVersion = ExtractFollowingLines(
                infoTokens,
                SoftwareVersionMarker);

            // ---------------------- PROCESS SET-ID -------------------
            Match idMatch = null;

            foreach (var token in infoTokens)
            {
                // The comparison is ordinal and case-sensitive, so lines with leading spaces are
                // ignored. Any PROCESS-prefixed line that fails the pattern ends the scan with no
                // Id.
                if (!token.StartsWith("PROCESS", StringComparison.Ordinal))
                    continue;

                var currentMatch = IdRegularExpression.Match(token);
                if (!currentMatch.Success)
                    return falconDeviceInformation;

                // Second match observed -> bail out. Better to return an empty Id than a wrong one.
                if (idMatch != null)
                    return falconDeviceInformation;

                idMatch = currentMatch;
            }

            if (idMatch != null)
                falconDeviceInformation.Id = idMatch.Groups[1].Value;

            return falconDeviceInformation;
        }

        // ---------------------------------------------------------------
        //  Shared helper: locate a line, optionally wrapped in angle
        //  brackets, that begins with the given marker, and return the
        //  rest of that line trimmed of whitespace.
        // ---------------------------------------------------------------
        private static string ExtractPrefixedValue(string[] lines, string marker)
        {
            foreach (var rawLine in lines)
            {
                var line = rawLine;

                // Line with or without enclosing angle brackets
                var hasTag = line.StartsWith("<", StringComparison.Ordinal);
                var closesTag = line.EndsWith(">", StringComparison.Ordinal);

                // Lines with a bracket on only one side are skipped.
                if (hasTag != closesTag)
                    continue;

                if (hasTag)
                {
                    //verify the length
                    if (line.Length < 2)
                        continue;

                    // Strips both brackets, so "<>" becomes an empty line.
                    line = line.Substring(1, line.Length - 2);
                }

                if (!line.StartsWith(marker, StringComparison.Ordinal))
                    continue;

                var afterMarker = line.Substring(marker.Length);
                return afterMarker.Trim();
            }

            // An empty string, not null, means the marker was not found.
            return string.Empty;
        }

        private static string ExtractFollowingLines(string[] lines, string marker)
        {
            var index = Array.FindIndex(lines, l => l.Trim().StartsWith(marker, StringComparison.Ordinal));
            if (index < 0)
                return string.Empty;

            var builder = new StringBuilder(ExtractPrefixedValue(lines, marker));
            for (var i = index + 1; i < lines.Length; i++)
            {
                var line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("PROCESS", StringComparison.Ordinal))
                    break;
                if (builder.Length > 0)
                    builder.Append(", ");
                builder.Append(line);
            }

            return builder.ToString();
        }
    }
}

namespace Ralsalor.NavigatorPane
{
    /// <summary>
    /// Date and time formats offered for the date parts of a variable sequence. A one-character
    /// day or month format stands for the bare number (see VariableSequenceExpressionEvaluator).
    /// </summary>
    public static class Literals
    {
        public const string DayFullFormat = "dddd";
        public const string DayFormat = "ddd";
        public const string DayShortFormat = "dd";
        public const string DayInMinutesFormat = "d";

        public const string MonthFullFormat = "MMMM";
        public const string MonthFormat = "MMM";
        public const string MonthShortFormat = "MM";
        public const string MonthInMinuteFormat = "M";

        public const string WeekDuration1 = "HH:mm";
        public const string WeekDuration2 = "hh:mm tt";

        public const string YearDuration1 = "yyyy";
        public const string YearDuration2 = "yyy";
        public const string YearDuration3 = "yy";
        public const string YearDuration4 = "%y";
    }
}

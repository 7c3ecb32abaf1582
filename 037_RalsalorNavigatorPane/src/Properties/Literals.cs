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
        public const string DayNumberFormat = "d";

        public const string MonthFullFormat = "MMMM";
        public const string MonthFormat = "MMM";
        public const string MonthShortFormat = "MM";
        public const string MonthNumberFormat = "M";

        public const string Time24HourFormat = "HH:mm";
        public const string Time12HourFormat = "hh:mm tt";

        public const string YearFourDigitFormat = "yyyy";
        public const string YearThreeDigitFormat = "yyy";
        public const string YearTwoDigitFormat = "yy";
        public const string YearOneOrTwoDigitFormat = "%y";
    }
}

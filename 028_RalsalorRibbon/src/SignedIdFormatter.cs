/*
 * Builds an identifier by passing a formatted guid/format/machine string through the generator's
 * byte-array method, grouping the result with EncoderBase, and appending the machine id after a
 * dash.
 */
using System;
using System.Globalization;
using System.Linq;

internal class SignedIdFormatter : EncoderBase, IKeyFormatter, IIdentifierFormatter
{
    private readonly object _generator;
    private readonly string _utcFormat;

    public SignedIdFormatter(string utcFormat, object generator)
    {
        _generator = generator;
        _utcFormat = utcFormat;
    }


    public string FormatId(Guid guid, string machineGuid)
    {
        var generatedKey = string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2}", guid, _utcFormat, machineGuid);
        // Reflection picks the one public instance method that takes and returns byte[]; Single
        // throws when there is none or more than one.
        var methodInfo =
            _generator.GetType().GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .Single(
                    m =>
                        (m.ReturnParameter != null) && m.ReturnParameter.ParameterType == typeof (byte[]) &&
                        (m.GetParameters().Length == 1) &&
                        (m.GetParameters()[0].ParameterType == typeof (byte[])));
        var hasValue = methodInfo.Invoke(_generator, new object[] {System.Text.Encoding.UTF8.GetBytes(generatedKey)});
        // A dash start of 0 places the first dash after two groups.
        var id = EncodeGrouped((byte[])hasValue, 0);

        id.Append('-');
        id.Append(machineGuid);

        return id.ToString();
    }
}

// The classes that held the encoded texts read below are not in the sources, so no text is
// decoded: each member returns its own name as text.

/// <summary>
/// Hidden watermark text of the decimal sequence part.
/// </summary>
internal static class ph
{
    internal static string ko => "ph.ko";
}

/// <summary>
/// Hidden watermark text of the hexadecimal sequence part.
/// </summary>
internal static class pl
{
    internal static string a() => "pl.a";
}

/// <summary>
/// Hidden watermark text of the lowercase sequence part.
/// </summary>
internal static class ue
{
    internal static string f() => "ue.f";
}

/// <summary>
/// Hidden watermark text of the uppercase sequence part.
/// </summary>
internal static class uk
{
    internal static string y() => "uk.y";
}

/// <summary>
/// Hidden property name raised by the advanced sequence designer.
/// </summary>
internal static class uh
{
    internal static string b() => "uh.b";
}

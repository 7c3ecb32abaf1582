/*
 * Holds fixed media type code strings as static get-only properties, each set once when the class
 * is first used.
 */
namespace Ralsalor.Core
{
    /// <summary>
    /// These are properties, not const fields, so they cannot appear in switch case labels or
    /// attribute arguments; compare them with string equality instead. All values are distinct.
    /// Most values are the property name in upper case, but RalsalorPl and RalsalorPll carry a
    /// hyphen, so Pll ("PLL") and RalsalorPll ("RALSALOR-PLL") are different codes.
    /// </summary>
    public static class MediaTypeCode
    {
        public static string Po { get; } = "PO";
        public static string Poz { get; } = "POZ";
        public static string Phz { get; } = "PHZ";
        public static string Phzf { get; } = "PHZF";
        public static string Pp { get; } = "PP";
        public static string Ppa { get; } = "PPA";
        public static string RalsalorPl { get; } = "RALSALOR-PL";
        public static string RalsalorPll { get; } = "RALSALOR-PLL";
        public static string Ppq { get; } = "PPQ";
        public static string Epl { get; } = "EPL";
        public static string Epf { get; } = "EPF";
        public static string Plt { get; } = "PLT";
        public static string Pwt { get; } = "PWT";
        public static string Hs { get; } = "HS";
        public static string Sg { get; } = "SG";
        public static string Ms { get; } = "MS";
        public static string Hf { get; } = "HF";
        public static string Nf { get; } = "NF";
        public static string Ef { get; } = "EF";
        public static string Et { get; } = "ET";
        public static string Cmz { get; } = "CMZ";
        public static string Cmm { get; } = "CMM";
        public static string Cmd { get; } = "CMD";
        public static string Cml { get; } = "CML";
        public static string Cmt { get; } = "CMT";
        public static string Cmc { get; } = "CMC";
        public static string Pll { get; } = "PLL";
        public static string Pwl { get; } = "PWL";
        public static string Acm { get; } = "ACM";
        public static string Pf { get; } = "PF";
    }
}

namespace Ralsalor.Database.Core
{
    /// <summary>
    /// Holds the allowed MediaTypeCode values. If the code is used outside of GetData funcs, then the DB can send any value for Code.
    /// </summary>
    public static class MediaTypeCode
    {
        /// <summary>
        /// Ralsalor Disk file
        /// </summary>
        public static string Po { get; } = "PO";

        /// <summary>
        /// Ralsalor Card file
        /// </summary>
        public static string Poz { get; } = "POZ";

        /// <summary>
        /// Ralsalor Horizontal Card 7GPM
        /// </summary>
        public static string Phz { get; } = "PHZ";

        /// <summary>
        /// Ralsalor Horizontal Slot Card
        /// </summary>
        public static string Phzf { get; } = "PHZF";

        /// <summary>
        /// Ralsalor Tiny file
        /// </summary>
        public static string Pp { get; } = "PP";

        /// <summary>
        /// Ralsalor Tiny Avery file
        /// </summary>
        public static string Ppa { get; } = "PPA";

        /// <summary>
        /// Ralsalor Packaging file
        /// </summary>
        public static string RalsalorPl { get; } = "RALSALOR-PL";

        /// <summary>
        /// Ralsalor Long Packaging file
        /// </summary>
        public static string RalsalorPll { get; } = "RALSALOR-PLL";

        /// <summary>
        /// Ralsalor Self-Laminating Packaging file
        /// </summary>
        public static string Ppq { get; } = "PPQ";

        /// <summary>
        /// Epson label file
        /// </summary>
        public static string Epl { get; } = "EPL";

        /// <summary>
        /// Epson card file
        /// </summary>
        public static string Epf { get; } = "EPF";

        /// <summary>
        /// Ralsalor Plate
        /// </summary>
        public static string Plt { get; } = "PLT";

        /// <summary>
        /// Ralsalor Wristband Plate
        /// </summary>
        public static string Pwt { get; } = "PWT";

        /// <summary>
        /// HITECH Slim Card
        /// </summary>
        public static string Hs { get; } = "HS";

        /// <summary>
        /// HiTech Short Slim Card
        /// </summary>
        public static string Sg { get; } = "SG";

        /// <summary>
        /// MSR Card
        /// </summary>
        public static string Ms { get; } = "MS";

        /// <summary>
        /// 180 Degree Fish Tag
        /// </summary>
        public static string Hf { get; } = "HF";

        /// <summary>
        /// 0 Degree Fish Tag
        /// </summary>
        public static string Nf { get; } = "NF";

        /// <summary>
        /// Epson ID Card Printer Card
        /// </summary>
        public static string Ef { get; } = "EF";

        /// <summary>
        /// Entegra ID Card Printer Card
        /// </summary>
        public static string Et { get; } = "ET";

        /// <summary>
        /// CardMaster Card Printer Card
        /// </summary>
        public static string Cmz { get; } = "CMZ";

        /// <summary>
        /// CardMaster Mag Card Printer Card
        /// </summary>
        public static string Cmm { get; } = "CMM";

        /// <summary>
        /// CardMaster Slot Card Printer Card
        /// </summary>
        public static string Cmd { get; } = "CMD";

        /// <summary>
        /// CardMaster Long Slot Card Printer Card
        /// </summary>
        public static string Cml { get; } = "CML";

        /// <summary>
        /// CardMaster Trait D Card Printer Card
        /// </summary>
        public static string Cmt { get; } = "CMT";

        /// <summary>
        /// CardMaster Long Mag Card Printer Card
        /// </summary>
        public static string Cmc { get; } = "CMC";

        /// <summary>
        /// Ralsalor Long Packaging file
        /// </summary>
        public static string Pll { get; } = "PLL";

        /// <summary>
        /// Ralsalor WideWeb Long Packaging file
        /// </summary>
        public static string Pwl { get; } = "PWL";

        /// <summary>
        /// Acm and Pf are kept with the other codes but carry no summary, so their media are not
        /// named here.
        /// </summary>
        public static string Acm { get; } = "ACM";
        /// <summary>
        /// Like every code here it is a fixed uppercase string, and a value read from the database
        /// outside GetData need not match any of them.
        /// </summary>
        public static string Pf { get; } = "PF";
    }
}

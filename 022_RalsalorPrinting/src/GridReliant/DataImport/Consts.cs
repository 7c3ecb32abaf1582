namespace Ralsalor.Printing.GridReliant.DataImport
{
    /// <summary>
    /// Values with a fixed meaning in import columns.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// The value that leaves a template setting unchanged, the same "-1" the other import
        /// settings use for "take it from the component".
        /// </summary>
        public const string ObsoletColumnName = "-1";
    }
}

/*
 * One record of marking text, quantity, length and width settings, frame, text direction, margin,
 * spacing and layout flags, all readable and writable.
 */
namespace Ralsalor.Core.DataImport
{
    public interface IWinsignData
    {
        string MarkingText { get; set; }
        int Quantity { get; set; }
        bool AutomaticLength { get; set; }
        int MarkingLength { get; set; }
        int Frame { get; set; }
        int TextDirection { get; set; }
        int LeftMargin { get; set; }
        bool AllCenter { get; set; }
        int MarkingWidth { get; set; }
        int CharSpace { get; set; }
        bool PPExpansion { get; set; }
    }
}

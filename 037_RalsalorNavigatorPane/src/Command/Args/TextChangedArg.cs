/*
 * Immutable record of one text edit: the offset where it happened and how many characters were
 * added and removed, each set once in the constructor and exposed read-only.
 */
namespace Ralsalor.NavigatorPane.Command.Args
{
    public class TextChangedArg
    {
        private readonly int addedLength;
        private readonly int offset;
        private readonly int removedLength;

        public TextChangedArg(int addedLength, int offset, int removedLength)
        {
            this.addedLength = addedLength;
            this.offset = offset;
            this.removedLength = removedLength;
        }

        public int AddedLength => addedLength;

        public int Offset => offset;

        public int RemovedLength => removedLength;
    }
}

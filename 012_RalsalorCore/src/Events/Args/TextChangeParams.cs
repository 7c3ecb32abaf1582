/*
 * Immutable record of one text edit: where it starts, how much was added and how much was removed.
 */
namespace Ralsalor.Core.Events.Args
{
    public class TextChangeParams
    {
        /// <summary>
        /// The constructor takes the added length first and the offset second, unlike the property
        /// order.
        /// </summary>
        public TextChangeParams(int addedLength, int offset, int removedLength)
        {
            AddedLength = addedLength;
            Offset = offset;
            RemovedLength = removedLength;
        }

        public int Offset { get; }

        public int AddedLength { get; }

        public int RemovedLength { get; }
    }
}

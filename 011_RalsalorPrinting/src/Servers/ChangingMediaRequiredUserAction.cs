/*
 * Stores one operator request to load a media for a named document. The id, media id and document
 * name are fixed at construction; only IsDone changes later.
 */
namespace Ralsalor.Printing.Servers
{
    public class ChangingMediaRequiredUserAction : IChangingMediaRequiredUserAction
    {
        private readonly int _id;
        private readonly int _mediaId;
        private readonly string _documentName;
        private bool _isDone;

        public ChangingMediaRequiredUserAction(int id, int mediaId, string documentName)
        {
            _id = id;
            _mediaId = mediaId;
            _documentName = documentName;
        }

        public int Id => _id;

        public int MediaId => _mediaId;

        public string DocumentName => _documentName;

        /// <summary>
        /// A plain flag with no change notification; setting it does not update any bound view.
        /// </summary>
        public bool IsDone
        {
            get { return _isDone; }
            set { _isDone = value; }
        }
    }
}

/*
 * A user action requesting a page change during printing. It carries an id, the current and last
 * page numbers and a prepared message. Only IsDone can change after construction; the message text
 * is built once in the constructor.
 */
namespace Ralsalor.Printing.EngravingDevices.Model
{
    using Ralsalor.Printing.EngravingDevices.Properties;
    using Ralsalor.Printing.Servers;

    public class PageChangeRequiredUserAction : IPageChangeRequiredUserAction
    {
        private bool m_IsDone;
        private readonly int m_Id;
        private readonly int m_CurrentPageNumber;
        private readonly int m_LastPageNumber;
        private readonly string m_Content;

        public PageChangeRequiredUserAction(
            int id,
            int currentPageNumber,
            int lastPageNumber)
        {
            m_Id = id;
            m_CurrentPageNumber = currentPageNumber;
            m_LastPageNumber = lastPageNumber;
            // Page numbers are stored zero-based but shown one-based: current 0 and last 2 format
            // into the resource message as 1 and 3.
            m_Content = string.Format(
                Resources.ChangePageNotificationMessageFormat, 
                currentPageNumber + 1, 
                lastPageNumber + 1);
        }

        public bool IsDone
        {
            get { return m_IsDone; } 
            set { m_IsDone = value; }
        }

        public int Id
        {
            get { return m_Id; }
        }

        public int CurrentPageNumber
        {
            get { return m_CurrentPageNumber; }
        }

        public int LastPageNumber
        {
            get { return m_LastPageNumber; }
        }

        public string Content
        {
            get { return m_Content; }
        }
    }
}

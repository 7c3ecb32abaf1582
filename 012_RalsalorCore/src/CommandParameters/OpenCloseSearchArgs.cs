/*
 * Command parameter holding two flags, IsShow and IsReplace, which the constructor sets together.
 */
namespace Ralsalor.Core.CommandParameters
{
    public class OpenCloseSearchArgs
    {
        public bool IsShow { get; set; }

        public bool IsReplace { get; set; }

        public OpenCloseSearchArgs(bool isShow, bool isReplace)
        {
            IsShow = isShow;
            IsReplace = isReplace;
        }
    }
}

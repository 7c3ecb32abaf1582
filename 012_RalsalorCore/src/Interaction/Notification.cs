/*
 * Base notification carrying a title and content text for dialogs.
 */
namespace Ralsalor.Core.Interaction
{
    public class Notification
    {
        public string Title { get; set; }

        public string Content { get; set; }
    }
}

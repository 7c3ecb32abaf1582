/*
 * Fixed integer identifiers, numbered one to four, each naming one of four panes.
 */
namespace Ralsalor.Core
{
    public static class ActivablePanesIdentifiers
    {
        public const int ProjectExplorerPane = 1;
        public const int PropertiesPane = 2;
        public const int PrintersPane = 3;
        public const int NavigatorPane = 4;
    }
}

namespace Ralsalor.ProjectExplorerPane
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class ProjectExplorerViewConstants
    {
        public const string ModuleName = nameof(ProjectExplorerPaneModule);
    }
}

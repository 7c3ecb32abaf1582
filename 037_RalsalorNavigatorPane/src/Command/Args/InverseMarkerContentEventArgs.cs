namespace Ralsalor.NavigatorPane.Command.Args
{
    /// <summary>
    /// What to do with the inversion indicator when inverting.
    /// </summary>
    public enum InversionIndicatorOptions
    {
        None,
        Remove,
        Switch
    }

    /// <summary>
    /// Whether inversion changes the current marker or the added one.
    /// </summary>
    public enum InversionMarkerOptions
    {
        ChangeCurrent,
        ChangeAdded
    }
}

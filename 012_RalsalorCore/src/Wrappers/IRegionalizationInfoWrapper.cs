namespace Ralsalor.Core.Wrappers
{
    /// <summary>
    /// Regional formats of the current culture.
    /// </summary>
    public interface IRegionalizationInfoWrapper
    {
        string LineSeparator { get; }
    }
}

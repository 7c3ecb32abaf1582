namespace Ralsalor.Printing.GridReliant.Thermo
{
    /// <summary>
    /// Names the application uses for this module.
    /// </summary>
    public static class GridReliantThermoConstants
    {
        public const string ModuleName = nameof(GridReliantThermoModule);
    }
}

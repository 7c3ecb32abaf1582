/*
 * Declares the DocumentSettings.MarkerOrientation column as INT with default 0 for ColumnRepairer,
 * the column DocumentSettingsMap maps.
 */
using Norbeza.Database.Core;

namespace Ralsalor.Database.Repairers
{
    public class MarkerOrientationColumnRepairer : ColumnRepairer, IProjectFileSchemaRepairer
    {
        public string Name => "002-MarkerOrientationColumnRepairer";
        public override string ColumnName => "MarkerOrientation";
        public override string TableName => "DocumentSettings";
        public override string ColumnType => "INT";
        public override string DefaultValue => "0";
    }
}

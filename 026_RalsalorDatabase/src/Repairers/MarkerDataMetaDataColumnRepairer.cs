/*
 * Declares the MarkerData.MetaData column as TEXT with default "[]" for ColumnRepairer, matching
 * the default in MarkerDataMap.
 */
using Norbeza.Database.Core;

namespace Ralsalor.Database.Repairers
{
    public class MarkerDataMetaDataColumnRepairer : ColumnRepairer, IProjectFileSchemaRepairer
    {
        public string Name => "004-MarkerDataMetaDataColumnRepairer";
        public override string ColumnName => "MetaData";
        public override string TableName => "MarkerData";
        public override string ColumnType => "TEXT";
        public override string DefaultValue => "[]";
    }
}

/*
 * Declares the MarkingDocument.Version column as TEXT with default "1.0" for ColumnRepairer.
 * Existing rows get a version below 2.17.
 */
using Norbeza.Database.Core;

namespace Ralsalor.Database.Repairers
{
    public class MarkingDocumentVersionColumnRepairer : ColumnRepairer, IProjectFileSchemaRepairer
    {
        public string Name => "001-MarkingDocumentVersionColumnRepairer";
        public override string ColumnName => "Version";
        public override string TableName => "MarkingDocument";
        public override string ColumnType => "TEXT";
        public override string DefaultValue => "1.0";
    }
}

/*
 * Declares the MarkingDocument.TextBoundingBoxRendering column as BOOL with default 0 for
 * ColumnRepairer, matching the default in MarkingDocumentMap.
 */
using Norbeza.Database.Core;

namespace Ralsalor.Database.Repairers
{
    public class MarkingDocumentTextBoundingBoxRenderingColumnRepairer : ColumnRepairer, IProjectFileSchemaRepairer
    {
        public string Name => "007-MarkingDocumentTextBoundingBoxRenderingColumnRepairer";
        public override string ColumnName => "TextBoundingBoxRendering";
        public override string TableName => "MarkingDocument";
        public override string ColumnType => "BOOL";
        public override string DefaultValue => "0";
    }
}

/*
 * Builds a project from imported spreadsheet rows. Rows that pass the column filters are grouped
 * by the document-grouping column and then by their media-selection cells. Each resulting subgroup
 * becomes one marking document, whose markers come from processing each row's marker-content cell.
 * Marker templates are cached per TemplateKey in an instance dictionary, so each combination of
 * document name, device, media, front and back line counts and sidedness gets one template. A
 * DocumentCounters object carries the document, marker and template ids through the nested helper
 * calls.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Business.Model.DataReaders;
using Ralsalor.Core;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Ribbon.Models;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using ITextBoxSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.ITextBoxSettings;

namespace Ralsalor.Ribbon.Factories
{
    /// <summary>
    /// Excel file importálásmód esetén létrehozza
    ///     a file-okat és a document-eket e fájlból.
    /// </summary>
    public class ExcelBasedProjectFactory : IExcelBasedProjectFactory
    {
        /// <summary>
        /// Joins the group key and the media key into the document name; for example, "P1" and
        /// "A|5" give "P1_A|5".
        /// </summary>
        private const string Separator = "_";

        /// <summary>
        /// Instance state shared by every call; CreateFor clears it first, so a new project never
        /// reuses templates from an earlier one.
        /// </summary>
        private readonly IDictionary<TemplateKey, IMarkerTemplate> templates;

        private readonly INavigatorManagementService _navigatorManagementService;
        private readonly IClipboardExcelDataProcessor _clipboardExcelDataProcessor;
        private readonly ISerializer _jsonNetSerializer;
        private readonly IPathWrapper _pathWrapper;

        public ExcelBasedProjectFactory(INavigatorManagementService navigatorManagementService,
            IClipboardExcelDataProcessor clipboardExcelDataProcessor, ISerializer serializer, IPathWrapper pathWrapper)
        {
            _navigatorManagementService = navigatorManagementService;
            _clipboardExcelDataProcessor = clipboardExcelDataProcessor;
            _jsonNetSerializer = serializer;
            _pathWrapper = pathWrapper;

            templates = new Dictionary<TemplateKey, IMarkerTemplate>();
        }

        public IProject CreateFor(IExcelFileImportContext context)
        {
            // The counters are recreated here, so template ids restart at 1; clearing the cache
            // keeps templates that carry old ids out of the new project.
            templates.Clear();
            DocumentCounters state = new DocumentCounters();

            var dataRowGroups = context.Rows
                .Where(row => FilterRow(row, context.Options.ColumnFilters))
                .GroupBy(row => row.RowData[context.ColumnIndexForDocumentGrouping])
                .ToList();

            var project = new Project
            {
                Name = _pathWrapper.GetFileName(context.FileName)
            };
            
            // Many documents
            foreach (var group in dataRowGroups)
            {
                // Within a document group, rows are split again by the joined media-selection
                // cells, e.g. cells "A" and "5" give key "A|5", which must match a MediaMaps
                // Description exactly (the mapping step joins the cells the same way).
                var byMediaId = group.AsEnumerable()
                    .GroupBy(chd => string.Join(Constants.MultipleMediaIdSeparator, context.ColumnIndexesForMediaSelection.Select(i => chd.RowData[i])));

                foreach (var pair in byMediaId){

                    // First throws InvalidOperationException when no MediaMaps entry has a
                    // Description equal to the joined key.
                    var selection = context.MediaMaps.First(mm => mm.Description == pair.Key);
                    var isDouble = _navigatorManagementService.IsDoubleSidePrinter(selection.DeviceId);

                    var documentName = group.Key + Separator + pair.Key;

                    // This document-level key uses line counts 1 and 1. A marker row with exactly
                    // one front line and one back line therefore builds an equal key and shares
                    // this same template.
                    TemplateKey key = new TemplateKey(
                        documentName,
                        selection.DeviceId, selection.MediaId,
                        1, 1,
                            isDouble);

                    // On a cache miss this advances state.TemplateId.
                    IMarkerTemplate markerTemplate = GetOrCreateTemplate(key, state);

                    MarkingDocument currentDocument = new MarkingDocument
                    {
                        Id = state.DocumentId,
                        Name = documentName,
                        DeviceId = selection.DeviceId,
                        MediaId = selection.MediaId,
                        DocumentSettings = new DocumentSettings {Id = state.DocumentId},
                        MarkerTemplate = markerTemplate,
                        Project = project
                    };
                    
                    // Only the rows of this media subgroup are passed in, as pair.
                    CreateMarkersForDocument(context, pair, selection, documentName, isDouble, currentDocument, state);
                    // A document that ends up with no markers is dropped and does not use up an
                    // id. For example, if the second subgroup yields nothing, the third document
                    // gets Id 2.
                    if (currentDocument.Markers.Count > 0)
                    {
                        project.Documents.Add(currentDocument);
                        state.DocumentId += 1;
                    }
                }
            }

            return project;
        }

        /// <summary>
        /// Marker numbers restart at 1 for each document. Each row's content cell can expand into
        /// several processed rows, and each processed row picks a template keyed by its own front
        /// and back line counts. Rows with different line counts in one document therefore use
        /// different templates.
        /// </summary>
        private void CreateMarkersForDocument(IExcelFileImportContext e, IEnumerable<IDataRow> rows,
            MediaMapEntry selection, string key, bool isDouble, IMarkingDocument currentDocument, DocumentCounters state)
        {
            state.ResetMarkerNumber();

            foreach (var dataRow in rows)
            {
                string importRow = dataRow.RowData[e.ColumnIndexForMarkerContent];
                var excelProcessResult = _clipboardExcelDataProcessor.Process(importRow, selection.MediaId, selection.DeviceId);

                foreach (var importRowModel in excelProcessResult.Rows)
                {
                    TemplateKey key2 = new TemplateKey(key,
                        selection.DeviceId, selection.MediaId,
                        importRowModel.FrontLines.Count, importRowModel.BackLines.Count,
                        isDouble);
                    IMarkerTemplate excelMarkerTemplate = GetOrCreateTemplate(key2, state);
                    // The marker is built with the current number before it is known whether it
                    // will be kept.
                    Marker marker = CreateMarker(importRowModel, isDouble, state.MarkerNumber, excelMarkerTemplate);

                    // Markers whose data values are all null or empty are skipped without using up
                    // a number, so numbering stays contiguous. A marker with no data entries at
                    // all also counts as empty, because All returns true on an empty sequence.
                    if (marker.Data.All(d => string.IsNullOrEmpty(d.Value)))
                        continue;
                    
                    state.MarkerNumber++;

                    marker.MarkingDocument = currentDocument;
                    currentDocument.Markers.Add(marker);
                }
            }
        }

        /// <summary>
        /// Filters with no values are ignored. A row is kept only if every remaining filter lists
        /// its cell value. For example, a filter on column 2 with values X and Y drops a row whose
        /// column 2 holds Z. With no active filters, every row passes.
        /// </summary>
        protected bool FilterRow(IDataRow row, IList<IExcelColumnFilter> columnFilters)
        {
            foreach (var filter in columnFilters.Where(e => e.FilterValues.Count > 0))
            {
                var cellValue = row.RowData[filter.ColumnIndex];

                if (!filter.FilterValues.Contains(cellValue))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Id and OrderingNumber equal id, while Position is zero-based; for example, the third
        /// marker gets Id 3 and Position 2. The template's content is deserialized into a component
        /// list, and the front text boxes are filled, followed by the back ones only for
        /// double-sided devices.
        /// </summary>
        private Marker CreateMarker(IClipboardExcelRow excelRow, bool isDouble, int id, IMarkerTemplate newTemplate)
        {
            var list = _jsonNetSerializer.Deserialize<IList<IComponentSettings>>(newTemplate.Content);

            Marker newMarker = new Marker()
            {
                Id = id,
                Position = id - 1,
                OrderingNumber = id,
                MarkerTemplate = newTemplate,
                NumberOfCopies = 1
            };
            
            // front
            AddComponentsFromExcel(list, newMarker, excelRow.FrontLines, MarkerArea.Front);

            // back
            if (isDouble)
            {
                AddComponentsFromExcel(list, newMarker, excelRow.BackLines, MarkerArea.Back);
            }

            // The component list is serialized back into the template's Content, so this writes to
            // the cached template object.
            newTemplate.Content = _jsonNetSerializer.Serialize(list);

            return newMarker;
        }

        /// <summary>
        /// Returns the cached template for an equal key. Otherwise it builds a layout grid from the
        /// key's line counts and sidedness, asks the navigator service for the default template
        /// content for that device and media, and assigns the next TemplateId. The post-increment
        /// means the first template gets id 1.
        /// </summary>
        private IMarkerTemplate GetOrCreateTemplate(TemplateKey key, DocumentCounters state)
        {
            if (templates.TryGetValue(key, out var result))
            {
                return result;
            }

            LayoutGridModel gridModel = new LayoutGridModel(key.FrontLineCount, 1, key.BackLineCount, 1, key.IsDoubleSided);

            var template = _navigatorManagementService.DefaultDocumentTemplate(key.DeviceId, key.MediaId, gridModel, true);

            MarkerTemplate newTemplate = new MarkerTemplate
            {
                Id = state.TemplateId++,
                Content = template
            };

            templates.Add(key, newTemplate);
            return newTemplate;
        }

        /// <summary>
        /// Text boxes in the given area are sorted by Row, and the i-th text box receives the i-th
        /// line. Extra lines are ignored. Fewer lines than text boxes makes the indexer throw, so
        /// the processed row must supply at least one line per text box.
        /// </summary>
        private static void AddComponentsFromExcel(IList<IComponentSettings> list, IMarker marker, IList<string> excelLines, int front)
        {
            var items = list.OfType<ITextBoxSettings>().Where(s => s.Area == front)
                .OrderBy(c => c.Row).ToList();

            for (var index = 0; index < items.Count; index++)
            {
                MarkerData mark = new MarkerData
                {
                    Key = items[index].Id,
                    Value = excelLines[index],
                    Marker = marker,
                    MetaData = string.Empty
                };
                marker.Data.Add(mark);
            }
        }

        /// <summary>
        /// Value-type cache key with equality over all six fields. Because DocumentName is part of
        /// the key, templates are never shared between documents.
        /// </summary>
        private struct TemplateKey : System.IEquatable<TemplateKey>
        {
            private readonly int frontLineCount;
            private readonly int backLineCount;
            private readonly int deviceId;
            private readonly int mediaId;
            private readonly bool isDoubleSided;
            private readonly string documentName;

            public TemplateKey(string documentName, int deviceId, int mediaId, int frontLineCount, int backLineCount, bool isDoubleSided)
            {
                this.frontLineCount = frontLineCount;
                this.backLineCount = backLineCount;
                this.isDoubleSided = isDoubleSided;
                this.deviceId = deviceId;
                this.mediaId = mediaId;
                this.documentName = documentName;
            }

            public int FrontLineCount => frontLineCount;

            public int BackLineCount => backLineCount;

            public int DeviceId => deviceId;

            public int MediaId => mediaId;

            public bool IsDoubleSided => isDoubleSided;

            private string DocumentName => documentName;

            public bool Equals(TemplateKey other)
            {
                return FrontLineCount == other.FrontLineCount && BackLineCount == other.BackLineCount && DeviceId == other.DeviceId &&
                       MediaId == other.MediaId && IsDoubleSided == other.IsDoubleSided && string.Equals(DocumentName, other.DocumentName);
            }

            public override bool Equals(object obj)
            {
                return obj is TemplateKey code && Equals(code);
            }

            /// <summary>
            /// Combines the fields with the usual multiply-by-397 and XOR pattern; unchecked lets
            /// the multiplication wrap on overflow instead of throwing.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    var hashCode = FrontLineCount;
                    hashCode = (hashCode * 397) ^ BackLineCount;
                    hashCode = (hashCode * 397) ^ DeviceId;
                    hashCode = (hashCode * 397) ^ MediaId;
                    hashCode = (hashCode * 397) ^ IsDoubleSided.GetHashCode();
                    hashCode = (hashCode * 397) ^ (documentName != null ? documentName.GetHashCode() : 0);
                    return hashCode;
                }
            }
        }

        /// <summary>
        /// A class rather than a struct, so increments made inside the helper methods are seen by
        /// CreateFor. All three counters start at 1.
        /// </summary>
        private class DocumentCounters
        {
            public int DocumentId
            {
                get => documentId;
                set => documentId = value;
            }

            public int MarkerNumber
            {
                get => markerNumber;
                set => markerNumber = value;
            }

            public int TemplateId
            {
                get => templateId;
                set => templateId = value;
            }

            public void ResetMarkerNumber()
            {
                MarkerNumber = 1;
            }

            private int documentId = 1;
            private int markerNumber = 1;
            private int templateId = 1;
        }
    }
}

/*
 * Builds the serialized component template for PPQ media with more than one segment. It loads and
 * deserializes the default template, adjusts the grid, and then lets its own generator expand the
 * front cells into a full grid. Entries already in the template are removed from that result
 * before it is appended, and back cells get the same treatment for double-sided Mk10Dh. The
 * generator clones the highest-Locus component across the columns, then copies every cell of that
 * row down into the extra rows.
 */
using System;
using Norbeza.Infrastructure.Serializers;
using System.Linq;
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using IGridComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IGridComponentSettings;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.Printing.GridReliant.Navigator.TemplateBuilders
{
    public class SkeletonPpqMediaTemplateBuilder : MediaTemplateBuilderBase, ITemplateBuilder
    {
        private readonly ISerializer serializer;
        private readonly IMediaTemplateRepository mediaTemplateRepository;

        public SkeletonPpqMediaTemplateBuilder(IMediaTemplateRepository mediaTemplateRepository, ISerializer serializer)
        {
            this.mediaTemplateRepository = mediaTemplateRepository;
            this.serializer = serializer;
        }

        public bool IsSupported(IMedia media)
        {
            return media.MediaDimension is IPpqMediaDimension ppq && ppq.Segments?.Count > 1;
        }

        public string BuildTemplate(IMedia media, int deviceId, LayoutGridModel gridLayout, bool autoSizeFont)
        {
            return BuildTemplate(gridLayout.Rows, gridLayout.Columns, gridLayout.BackRows, gridLayout.BackColumns, media,
               deviceId, gridLayout.IsDoubleSide);
        }

        /// <summary>
        /// The deviceId is used unmasked, both for the template lookup and for the Mk10Dh check.
        /// </summary>
        public string BuildTemplate(int rows, int cols, int backRows, int backColumns, IMedia media, int deviceId,
            bool doubleSide)
        {
            var mediaTemplate = mediaTemplateRepository.GetDefaultTemplate(media.MediaDimension.Id, deviceId);
            var template = serializer.Deserialize<IList<IComponentSettings>>(mediaTemplate.Template);
            RecalculateGrid(template, rows, cols, backRows, backColumns);
            var frontgridSettings = template.Front().ToList();
            var newSettings = GenerateMissingSettings(frontgridSettings, rows, cols);
            // The generator returns the input components as well as new ones, so without this
            // removal the existing cells would be appended a second time.
            newSettings.RemoveAll(template.Contains);
            template.AddRange(newSettings);

            if (doubleSide && deviceId == PrintersCodes.Mk10Dh)
            {
                var backgridSettings = template.Back().ToList();
                var newBackSettings = GenerateMissingSettings(backgridSettings, backRows, backColumns);
                newBackSettings.RemoveAll(template.Contains);
                template.AddRange(newBackSettings);
            }

            return serializer.Serialize(template);
        }

        protected override List<IGridComponentSettings> GenerateMissingSettings(IList<IGridComponentSettings> components,
            int rows, int columns)
        {
            // Max throws on an empty list, and the Single below throws if several components share
            // the highest Locus.
            var max = components.Max(e => e.Locus);
            var maxCol = components.Where(e => e.Locus == max).Max(e => e.Col);
            var rowsNeeded = columns - 1;
            var missingRows = rows - 1;
            // A 1x1 grid needs no expansion, so a copy of the input is returned, which the caller
            // then filters out entirely.
            if (missingRows == 0 && rowsNeeded == 0)
            {
                return components.ToList();
            }

            var list = new List<IGridComponentSettings>(components);
            var comp = components.Single(e => e.Locus == max);

            for (var i = 0; i < rowsNeeded; i++)
            {
                var newComp = (IGridComponentSettings)comp.Clone();
                newComp.Row = comp.Row;
                newComp.Id = Guid.NewGuid();
                // Each clone is inserted right after list position maxCol, and every clone shares
                // comp's Row.
                list.Insert(maxCol + 1, newComp);
            }

            for (var i = 0; i < list.Count; i++)
            {
                // Renumbering by list position also rewrites Col on the original components, which
                // are still the objects held in the template.
                list[i].Col = i;
            }

            var newComps = new List<IGridComponentSettings>();
            for (var i = 0; i < missingRows; i++)
            {
                foreach (var entry in list)
                {
                    var newComp = (IGridComponentSettings)entry.Clone();
                    // For example, one component with rows 2 and columns 3 first gets two clones
                    // and Cols 0, 1 and 2. It then gets three more copies on Row comp.Row + 1, for
                    // six cells in all.
                    newComp.Row = comp.Row + i + 1;
                    newComp.Id = Guid.NewGuid();
                    newComps.Add(newComp);
                }
            }

            list.AddRange(newComps);
            return list;
        }
    }
}

/*
 * Text data source whose Clone gives an independent copy by cloning each metadata entry one by
 * one, and whose minimal version depends on whether any metadata is present.
 */
using Newtonsoft.Json;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class ComponentTextDataSource : ComponentDataSource, IComponentTextDataSource
    {
        public bool IsFixed { get; set; }

        public string Text { get; set; }

        public IList<ITextMetadata> Metadata { get; set; } = new List<ITextMetadata>();

        public override object Clone()
        {
            return new ComponentTextDataSource
            {
                IsFixed = IsFixed,
                Text = Text,
                Metadata = Metadata.Select(x => (ITextMetadata)x.Clone()).ToList()
            };
        }

        /// <summary>
        /// Computed and left out of JSON. Any metadata raises the result from 2.17 to 3.11, so an
        /// empty Metadata list gives 2.17; a null list would throw here.
        /// </summary>
        [JsonIgnore]
        public override Version MinimalValidVersion
        {
            get
            {
                return Metadata.Any()
                    ? new Version(3, 11)
                    : new Version(2, 17);
            }
        }
    }
}

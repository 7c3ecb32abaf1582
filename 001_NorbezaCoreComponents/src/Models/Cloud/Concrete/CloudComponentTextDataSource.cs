/*
 * Text data source holding a literal string, a fixed flag and alignment ranges; its minimal valid
 * version rises once any range is present.
 */
using Newtonsoft.Json;
using Norbeza.Core.Components.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudComponentTextDataSource : CloudComponentDataSource, Abstract.ICloudComponentTextDataSource
    {
        public bool IsFixed { get; set; }

        public string Text { get; set; }

        public IList<Abstract.ICloudTextMetadata> Metadata { get; set; } = new List<Abstract.ICloudTextMetadata>();
        public override DataSourceType Type => DataSourceType.Text;

        /// <summary>
        /// The value is computed on each read and is skipped by Newtonsoft, so it is never written
        /// to or read from JSON.
        /// </summary>
        [JsonIgnore]
        public override Version MinimalValidVersion
        {
            get
            {
                // An empty Metadata list means plain text, so 2.17 is returned; a single entry
                // raises the result to 3.11. Metadata must not be null here, because Any() would
                // throw.
                if (!Metadata.Any())
                {
                    return new Version(2, 17);
                }

                return new Version(3, 11);
            }
        }
    }
}

/*
 * Variable data source built from an ordered list of sequence parts; its minimal valid version
 * depends on how those parts are aligned to the baseline.
 */
using Newtonsoft.Json;
using Norbeza.Core.Components.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudComponentVariableDataSource : CloudComponentDataSource, Abstract.ICloudComponentVariableDataSource
    {
        public IList<Abstract.ICloudVariableSequencePart> Sequence { get; set; } = new List<Abstract.ICloudVariableSequencePart>();
        public override DataSourceType Type => DataSourceType.Variable;
        [JsonIgnore]
        public override Version MinimalValidVersion 
        {
            get
            {
                // When every part uses Baseline alignment, including the case of an empty
                // sequence, the result is 2.17; a single part with any other alignment gives 3.11.
                if (!Sequence.Any(x => x.Alignment != BaselineAlignment.Baseline))
                {
                    return new Version(2, 17);
                }

                return new Version(3, 11);
            }
        }
    }
}

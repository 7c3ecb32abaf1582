/*
 * Variable data source built from an ordered sequence of parts; Clone adds a Copy of each part, in
 * the same order, to the new instance's own list.
 */
using Newtonsoft.Json;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class ComponentVariableDataSource : ComponentDataSource, IComponentVariableDataSource
    {
        public override object Clone()
        {
            var res = new ComponentVariableDataSource();
            foreach (var sequencePart in Sequence)
            {
                res.Sequence.Add(sequencePart.Copy());
            }
            return res;
        }

        /// <summary>
        /// Not serialized. Any part whose Alignment is not Baseline lifts the result to 3.11, so an
        /// empty sequence, or one made only of baseline parts, yields 2.17.
        /// </summary>
        [JsonIgnore]
        public override Version MinimalValidVersion
        {
            get
            {
                return Sequence.Any(x => x.Alignment != BaselineAlignment.Baseline)
                    ? new Version(3, 11)
                    : new Version(2, 17);
            }
        }

        public IList<IVariableSequencePart> Sequence { get; set; } = new List<IVariableSequencePart>();
    }
}

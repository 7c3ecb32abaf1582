/*
 * Settings for a variable sequence component. They hold an ordered list of parts whose texts are
 * concatenated into the component text, on top of the inherited text box settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.NavigatorPane.ViewModels.MarkerComponents
{
    public class VariableSequenceSettings : TextBoxSettings, IVariableSequenceSettings
    {
        private IList<IVariableSequencePart> _sequence;

        public VariableSequenceSettings() {
            MinimalValidVersion = new Version(2,2);
        }
        [JsonIgnore]
        public override Type ViewModelType => typeof(IVariableSequenceComponentViewModel);
        
        public override object Clone()
        {
            // The copy keeps this Id, and all other values come from CopySettingsTo.
            VariableSequenceSettings settings = new VariableSequenceSettings { Id = this.Id };
            this.CopySettingsTo(settings);
            return settings;
        }


        public string GetText()
        {
            // Parts are joined with no separator. A null Sequence makes Select throw.
            return string.Join("", Sequence.Select(e => e.Text));
        }

        public void CopySettingsTo(IVariableSequenceSettings target)
        {
            base.CopySettingsTo(target);
            // Assigns the same list reference, not a copy, so source and target share their parts
            // and a part text change shows in both.
            target.Sequence = Sequence;
        }


        public IList<IVariableSequencePart> Sequence
        {
            get
            {
                return _sequence;
            }
            set
            {
                _sequence = value;
            }
        }
    }
}

/*
 * Hole settings with an indent of a given type, width and height. Clone keeps the Id, and
 * CopySettingsTo lets the hole copy, grid fields included, run before the three indent fields.
 */
using MarkOnline.Core.Enums;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class IndentHoleSettings : HoleSettings, IIndentHoleSettings
    {
        public IndentType IndentType { get; set; }

        public double IndentWidth { get; set; }

        public double IndentHeight { get; set; }

        public override object Clone()
        {
            var res = new IndentHoleSettings { Id = Id };
            CopySettingsTo(res);
            return res;
        }

        public void CopySettingsTo(IIndentHoleSettings target)
        {
            base.CopySettingsTo(target);
            target.IndentType = IndentType;
            target.IndentWidth = IndentWidth;
            target.IndentHeight = IndentHeight;
        }
    }
}

/*
 * Hole settings for a grid cell that add shape and size to the grid fields. Clone keeps the Id,
 * and CopySettingsTo copies the grid fields before these two; IndentHoleSettings builds on this
 * copy.
 */
using MarkOnline.Core.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class HoleSettings : GridComponentSettings, IHoleSettings
    {
        public HoleShape HoleShape { get; set; }

        public double HoleSize { get; set; }

        public override object Clone()
        {
            var res = new HoleSettings { Id = Id };
            CopySettingsTo(res);
            return res;
        }

        public void CopySettingsTo(IHoleSettings target)
        {
            base.CopySettingsTo(target);
            target.HoleShape = HoleShape;
            target.HoleSize = HoleSize;
        }
    }
}

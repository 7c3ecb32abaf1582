/*
 * Holds the frame settings for the four sides of a cell and makes a deep copy of them.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class CellFeatures : ICellFeatures
    {
        public object Clone()
        {
            // The new instance already owns four fresh side objects, so values are copied into
            // them and no side object is shared; a side set to null on this object makes the copy
            // throw.
            var res = new CellFeatures();
            Left.CopySettingsTo(res.Left);
            Top.CopySettingsTo(res.Top);
            Right.CopySettingsTo(res.Right);
            Bottom.CopySettingsTo(res.Bottom);
            return res;
        }

        public ICellSideFeatures Left { get; set; } = new CellSideFeatures();

        public ICellSideFeatures Top { get; set; } = new CellSideFeatures();

        public ICellSideFeatures Right { get; set; } = new CellSideFeatures();

        public ICellSideFeatures Bottom { get; set; } = new CellSideFeatures();
    }
}

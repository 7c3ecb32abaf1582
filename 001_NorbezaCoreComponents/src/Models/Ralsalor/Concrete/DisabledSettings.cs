/*
 * Grid cell with no content of its own; Clone keeps the Id and copies only the inherited grid
 * layout fields.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Norbeza.Core.Components.Models.Ralsalor.Concrete
{
    public class DisabledSettings : GridComponentSettings, IDisabledSettings
    {
        public override object Clone()
        {
            var res = new DisabledSettings { Id = Id };
            CopySettingsTo(res);
            return res;
        }
    }
}

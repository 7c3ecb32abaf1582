/*
 * Placement stage after column span: the area leads to the locus stage, then to Build.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Core.Builders
{
    public interface IAreaBuilder
    {
        ILocusBuilder WithArea(int area);
    }
}

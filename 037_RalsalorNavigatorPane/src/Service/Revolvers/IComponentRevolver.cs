/*
 * Declares a per-component strategy. IsSupported reports whether it handles given settings, and
 * Revolve takes those settings with an angle and row and column counts.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.NavigatorPane.Service.Revolvers
{
    public interface IComponentRevolver
    {
        bool IsSupported(IComponentSettings componentSettings);
        void Revolve(IComponentSettings componentSettings, int angle, int rowsCount, int columnsCount);
    }
}

/*
 * Exposes the commands that add a column and add a row.
 */
using Prism.Commands;

namespace Ralsalor.Core.Services
{
    public interface ICellInsertService
    {
        DelegateCommand AddColumnCommand { get; }

        DelegateCommand AddRowCommand { get; }
    }
}

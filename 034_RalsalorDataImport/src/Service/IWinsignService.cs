/*
 * Contract for listing the group names found in a Winsign file.
 */
using System.Collections.Generic;

namespace Ralsalor.DataImport.Service
{
    public interface IWinsignService
    {
        IList<string> GetGroupNamesFor(string fileName);
    }
}

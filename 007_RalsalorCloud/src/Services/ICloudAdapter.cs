/*
 * Declares converting a project to raw cloud bytes with an optional document ordering, and
 * converting bytes back into a project. It also declares compressing and decompressing those bytes
 * and initializing a project's file logs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Cloud.Models;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Services
{
    public interface ICloudAdapter
    {
        byte[] ConvertToRawCloud(IProject project, System.Func<IList<IMarkingDocument>, IOrderedEnumerable<IMarkingDocument>> orderingFunction = null);
        byte[] Compress(byte[] data);
        Task InitializeLogs(IProject project, IList<FileLogModel> logs);
        IProject ConvertRawToRalsalor(byte[] data);
        byte[] Decompress(byte[] data);
    }

}

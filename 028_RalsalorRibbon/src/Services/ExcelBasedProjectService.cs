using Ralsalor.Cloud.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Ribbon.Factories;
using Ralsalor.Ribbon.Models;

using System.Linq;

namespace Ralsalor.Ribbon.Services
{
    public class ExcelBasedProjectService : IExcelBasedProjectService
    {
        private readonly ICloudAdapter m_cloudAdapter;
        private readonly ILocalStorageWrapper m_localStorageWrapper;
        private readonly IExcelBasedProjectFactory m_excelBasedProjectFactory;

        public ExcelBasedProjectService(ICloudAdapter cloudAdapter, ILocalStorageWrapper localStorageWrapper,
            IExcelBasedProjectFactory excelBasedProjectFactory)
        {
            m_cloudAdapter = cloudAdapter;
            m_localStorageWrapper = localStorageWrapper;
            m_excelBasedProjectFactory = excelBasedProjectFactory;
        }

        /// <summary>
        /// Builds a project from the import context and writes it to the temp folder as
        /// &lt;guid&gt;.json, the file an in-memory connection of that GUID reads. It returns only
        /// the GUID, not the full path.
        /// </summary>
        public string CreateTemporaryProject(IExcelFileImportContext context)
        {
            IProject xleProject = m_excelBasedProjectFactory.CreateFor(context);

            // The ordering by device, then name, then media gives the serialized output a stable
            // order for the same input.
            byte[] xleSerializedTemporaryProject =
                m_cloudAdapter.ConvertToRawCloud(xleProject, mdc => mdc
                    .OrderBy(entry => entry.DeviceId)
                    .ThenBy(entry => entry.Name)
                    .ThenBy(entry => entry.MediaId));

            // A new GUID per call keeps concurrent or repeated imports from overwriting each
            // other's temporary file.
            var xleFileName = System.Guid.NewGuid().ToString();
            string xleTemporaryFilePath = m_localStorageWrapper.Path
                .Combine(m_localStorageWrapper.Path.GetTempPath(), $"{xleFileName}.json");

            m_localStorageWrapper.File.WriteAllBytes(xleTemporaryFilePath, xleSerializedTemporaryProject);

            return xleFileName;
        }
    }
}

using System.Linq;

namespace Ralsalor.Cloud.Services
{
    /// <summary>
    /// Runs every named repairer, lowest Priority first, on content it reports as supported; each
    /// one sees the output of the one before.
    /// </summary>
    public class CloudProjectRepairService : ICloudProjectRepairService
    {
        private readonly ICloudProjectRepairer[] _cloudProjectRepairers;

        public CloudProjectRepairService(ICloudProjectRepairer[] cloudProjectRepairers)
        {
            _cloudProjectRepairers = cloudProjectRepairers;
        }

        public string Repair(string content)
        {
            foreach (var repairer in _cloudProjectRepairers.OrderBy(repairer => repairer.Priority))
            {
                if (repairer.IsSupported(content))
                {
                    content = repairer.Repair(content);
                }
            }
            return content;
        }
    }
}

/*
 * Converts projects between the domain model and the cloud's byte form, and attaches server-side
 * logs. Saving builds a cloud project from the domain project, serializes it to text and encodes
 * it as UTF-8. Loading decodes the bytes, runs the repair service over the text, deserializes it
 * and hands it to the one component factory that supports it. Compression passes straight through
 * to the compressor service and stays separate from conversion, so callers choose when to gzip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Norbeza.Cloud.Utilities.Models;
using Norbeza.Cloud.Utilities.Services;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Authorization.Services;
using Ralsalor.Business.Factories;
using Ralsalor.Cloud.Factories;
using Ralsalor.Cloud.Models;
using Ralsalor.Core.Helpers;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Services
{
    public class CloudAdapter : ICloudAdapter
    {
        private readonly IRalsalorComponentsFactory[] _ralsalorComponentsFactories;
        private readonly ICloudComponentsFactory _cloudComponentsFactory;
        private readonly ICloudCompressorService _cloudCompressorService;
        private readonly ICloudSerializer _cloudSerializer;
        private readonly ICloudAccountInfoService _cloudAccountInfoService;
        private readonly IDomainConfigurationService _domainConfigurationService;
        private readonly ICloudProjectRepairService _cloudProjectRepairService;

        public CloudAdapter(ICloudSerializer cloudSerializer, ICloudComponentsFactory cloudComponentsFactory, IRalsalorComponentsFactory[] ralsalorComponentsFactories,
            ICloudCompressorService cloudCompressorService, ICloudAccountInfoService cloudAccountInfoService, IDomainConfigurationService domainConfigurationService, ICloudProjectRepairService cloudProjectRepairService)
        {
            _cloudComponentsFactory = cloudComponentsFactory;
            _cloudCompressorService = cloudCompressorService;
            _cloudAccountInfoService = cloudAccountInfoService;
            _domainConfigurationService = domainConfigurationService;
            _cloudProjectRepairService = cloudProjectRepairService;
            _cloudSerializer = cloudSerializer;
            _ralsalorComponentsFactories = ralsalorComponentsFactories;
        }

        #region ConvertToRawCloud

        /// <summary>
        /// The bytes returned are not compressed; Compress is a separate step.
        /// </summary>
        public byte[] ConvertToRawCloud(IProject project, Func<IList<IMarkingDocument>, IOrderedEnumerable<IMarkingDocument>> orderingFunction = null)
        {
            var cloudProject = _cloudComponentsFactory.CreateProject(project, orderingFunction: orderingFunction);
            var xml = _cloudSerializer.Serialize(cloudProject);
            return _cloudCompressorService.ToRawBytes(xml);
        }

        public async Task InitializeLogs(IProject project, IList<FileLogModel> logs)
        {
            if (logs == null || logs.Count == 0)
            {
                return;
            }
            // Logs are grouped by document so that each group is matched to its document once.
            // Groups whose id is not in project.Documents are skipped.
            var logsGroup = logs.GroupBy(x => x.MarkingDocumentId);
            var userAccountsApiAddress = new Uri(_domainConfigurationService.GetCloudAddress().ToHttps());
            // The company user list is fetched once per call and turned into an id-to-name map. A
            // failed fetch gives an empty map, so every log then gets an empty UserName.
            var userNamesMap = CreateNamesMap(await _cloudAccountInfoService.GetCompanyUsersAsync(userAccountsApiAddress, UserAgentStaticFactory.UserAgent));
            foreach (var logGroup in logsGroup)
            {
                var markingDocument = project.Documents.FirstOrDefault(x => x.Id == logGroup.Key);
                if (markingDocument == null)
                {
                    continue;
                }
                foreach (var log in logGroup)
                {
                    // CreationDate is read as a tick count; new DateTime(ticks) has Unspecified
                    // kind, which ToLocalTime treats as UTC. Any action other than Saved is
                    // recorded as Created.
                    markingDocument.Logs.Add(new MarkingDocumentLog()
                    {
                        Document = markingDocument,
                        MachineName = log.MachineName,
                        CreationDate = new DateTime(log.CreationDate).ToLocalTime(),
                        Description = log.Action == Models.LogAction.Saved ? Domain.Entities.LogAction.Saved : Domain.Entities.LogAction.Created,
                        UserName = userNamesMap.ContainsKey(log.UserId) ? userNamesMap[log.UserId] : string.Empty
                    });
                }
            }
        }

        private static Dictionary<string, string> CreateNamesMap(OperationResult<IList<NorbezaAccount>> accounts)
        {
            if (accounts.IsSuccess)
            {
                // ToDictionary throws on a duplicate account Id.
                return accounts.Data.ToDictionary(x => x.Id, x => x.FullName);
            }
            return new Dictionary<string, string>();
        }

        public Domain.Entities.IProject ConvertRawToRalsalor(byte[] data)
        {
            var markingXml = _cloudCompressorService.FromRawBytes(data);
            // Repair runs on the text before deserializing, so the layouts that the repairers
            // handle are converted before the serializer sees them.
            var repairedMarkingXml = _cloudProjectRepairService.Repair(markingXml);
            var deserialized = _cloudSerializer.Deserialize<ICloudProject>(repairedMarkingXml);
            // A null result returns null instead of reaching the factories.
            if (deserialized == null)
            {
                return null;
            }
            // Single throws unless exactly one factory reports support, so the factories'
            // IsSupported checks must not overlap.
            var ralsalorComponentsFactory = _ralsalorComponentsFactories.Single(factory => factory.IsSupported(deserialized));
            return ralsalorComponentsFactory.CreateProject(deserialized);
        }

        #endregion ConvertToRawCloud

        #region Compress

        public byte[] Compress(byte[] data)
        {
            return _cloudCompressorService.Compress(data);
        }

        public byte[] Decompress(byte[] data)
        {
            return _cloudCompressorService.Decompress(data);
        }

        #endregion Compress
    }
}

/*
 * Builds default document settings for a media. It loads the media by id and enables the cutter
 * separator in the half-cut setting only when the media's dimension code is in a fixed set; full
 * cut is always zero.
 */
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using System.Collections.Generic;
using Mscorlib = System;

namespace Ralsalor.Printing.TSeriesDevices.Services
{
    public class DefaultDocumentSettingsService : IDefaultDocumentSettingsService
    {
        private readonly IMediaRepository mediaRepository;

        /// <summary>
        /// Uses the default ordinal, case-sensitive string comparison, so a code must match
        /// exactly.
        /// </summary>
        private readonly HashSet<string> venderCutter = new HashSet<string>{"W15Q","W15QW","W24QW","W24E","W33Q"};

        public DefaultDocumentSettingsService(IMediaRepository mediaRepository)
        {
            this.mediaRepository = mediaRepository;
        }

        public IDocumentSettings CreateFor(int mediaId)
        {
            IMedia media = mediaRepository.GetById(mediaId);

            Norbeza.Core.Components.Enums.MarkerSeparator cutterType = venderCutter.Contains(media.MediaDimension.Code) ? Norbeza.Core.Components.Enums.MarkerSeparator.Cutter : Norbeza.Core.Components.Enums.MarkerSeparator.None;

            return new DocumentSettings
            {
                FullCutSettings = 0,
                HalfCutSettings = (int)cutterType
            };
        }
    }
}

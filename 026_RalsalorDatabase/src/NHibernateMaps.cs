/*
 * Groups NHibernate mapping types into three static lists, AppSettings, Project and CustomUser,
 * and exposes each through a getter-only property. The All property joins them. The lists are
 * built once, when the class is first used, and each group property hands back the same instance
 * every time. All instead builds a fresh combined list on every call, so callers can change that
 * copy without touching the groups.
 */
using System;
using System.Collections.Generic;
using Ralsalor.Database.Mappings;
using Ralsalor.Database.Mappings.AppSettings;

namespace Ralsalor.Database
{
    public static class NHibernateMaps
    {
        public static IEnumerable<Type> AppSettingsMaps
        {
            get { return _appSettingsMaps; }
        }

        public static IEnumerable<Type> ProjectMaps
        {
            get { return _projectMaps; }
        }

        public static IEnumerable<Type> CustomUserMaps
        {
            get { return _customUserMaps; }
        }

        public static IEnumerable<Type> All
        {
            get
            {
                // Order of the combined list: project maps first, then app settings maps, then
                // custom user maps.
                var list = new List<Type>(_projectMaps);
                list.AddRange(_appSettingsMaps);
                // Types that sit in more than one group appear more than once in the result:
                // UpdatesMap and ProgramSettingsMap each show up twice.
                list.AddRange(_customUserMaps);
                return list;
            }
        }

        /// <summary>
        /// App settings group. It contains ProgramSettingsMap and UpdatesMap, which are also listed
        /// in the other groups. All keeps this list's order after the project maps.
        /// </summary>
        private static readonly IList<Type> _appSettingsMaps = new List<Type>
        {
            typeof(PictureMap),
            typeof(LanguageMap),
            typeof(TranslationMap),
            typeof(MarkingModeMap),
            typeof(MarkingModeTranslationMap),
            typeof(MediaTypeMap),
            typeof(MediaTypeTranslationMap),
            typeof(MediaColorMap),
            typeof(MediaTranslationMap),
            typeof(MediaFamilyMap),
            typeof(MediaFamilyTranslationMap),
            typeof(MediaDimensionMap),
            typeof(PoMediaDimensionMap),
            typeof(PPMediaDimensionMap),
            typeof(PhzMediaDimensionMap),
            typeof(MediaPackagingMap),
            typeof(MediaPackagingTranslationMap),
            typeof(MediaToPackagingMap),
            typeof(MediaMap),
            typeof(LicenseMap),
            typeof(UpdatesMap),
            typeof(DeviceMap),
            typeof(EplMediaDimensionMap),
            typeof(LadderMediaDimensionMap),
            typeof(CmMediaDimensionMap),
            typeof(ProgramSettingsMap),
            typeof(PltMediaDimensionMap),
            typeof(PllMediaDimensionMap),
            typeof(AcmMediaDimensionMap),
            typeof(PfMediaDimensionMap),
            typeof(MediaCodeMap),
            typeof(PlhMediaDimensionMap),
            typeof(PlnMediaDimensionMap),
            typeof(PltcMediaDimensionMap),
            typeof(MediaSegmentMap),
            typeof(SpdMediaDimensionMap),
            typeof(SplMediaDimensionMap),
            typeof(PctMediaDimensionMap),
            typeof(ItgMediaDimensionMap),
            typeof(MediaTemplateMap),
            typeof(DekMediaDimensionMap),
            typeof(SensorMap),
            typeof(ComplexMediaDimensionMap),
            typeof(WmLadderMediaDimensionMap),
            typeof(HoleDefinitionMap),
            typeof(PlateMediaDimensionMap),
            typeof(PpqMediaDimensionMap),
            typeof(PpxMediaDimensionMap),
            typeof(PfcMediaDimensionMap),
            typeof(PflMediaDimensionMap),
            typeof(PaMediaDimensionMap),
            typeof(PptMediaDimensionMap),
            typeof(PpdMediaDimensionMap),
            typeof(PplMediaDimensionMap),
            typeof(MatrixStripMediaDimensionMap),
            typeof(PglMediaDimensionMap)
        };

        /// <summary>
        /// Project group. It shares UpdatesMap with the app settings group.
        /// </summary>
        private static readonly IList<Type> _projectMaps = new List<Type>
        {
            typeof(ProjectMap),
            typeof(MarkingDocumentMap),
            typeof(MarkerTemplateMap),
            typeof(MarkerMap),
            typeof(MarkerDataMap),
            typeof(DocumentSettingsMap),
            typeof(MarkingDocumentLogMap),
            typeof(UpdatesMap)
        };
        /// <summary>
        /// Custom user group. It shares ProgramSettingsMap with the app settings group.
        /// </summary>
        private static readonly IList<Type> _customUserMaps = new List<Type>
        {
            typeof(ProgramSettingsMap),
            typeof(UserDataImportTemplateMap)
        };
    }
}

/*
 * Classifies a component's settings by the kind of data source they carry and reads or changes the
 * fixed-text state of text sources. Settings count as variable when the source is a variable
 * source, as fixed when it is a text source with IsFixed set, and as editable when neither holds,
 * which includes settings that have no data source at all. GetReader picks the reader that
 * declares support for the settings' data source.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Models;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Core.Services
{
    public class ComponentDataSourceService : IComponentDataSourceService
    {
        private readonly IComponentDataSourceReader[] _componentDataSourceReaders;
        #region Constructors

        public ComponentDataSourceService(IComponentDataSourceReader[] componentDataSourceReaders)
        {
            _componentDataSourceReaders = componentDataSourceReaders;
        }

        #endregion

        #region Public Methods

        public bool IsVariable(IComponentSettings settings) => settings is IComponentDataSourceSettings dataSourceSettings && dataSourceSettings.DataSource is IComponentVariableDataSource;

        public bool IsFixed(IComponentSettings settings) => settings is IComponentDataSourceSettings dataSourceSettings && dataSourceSettings.DataSource is IComponentTextDataSource textDataSource && textDataSource.IsFixed;

        public TextWithMetadata GetFixedText(IComponentSettings settings)
        {
            if (!IsFixed(settings))
            {
                // Non-fixed settings yield an empty text rather than null, so callers can use the
                // result without a check.
                return new TextWithMetadata(string.Empty);
            }

            // These casts cannot fail, because IsFixed above has already matched both types.
            var dataSource = (IComponentTextDataSource)((IComponentDataSourceSettings)settings).DataSource;
            return new TextWithMetadata(dataSource.Text, dataSource.Metadata);
        }

        public bool IsEditable(IComponentSettings settings) => !IsVariable(settings) && !IsFixed(settings);

        public void SetFixed(IComponentSettings settings, bool @fixed, string? text, IList<ITextMetadata>? metadata)
        {
            if (settings is IComponentDataSourceSettings dataSourceSettings && dataSourceSettings.DataSource is IComponentTextDataSource textDataSource)
            {
                textDataSource.IsFixed = @fixed;
                // Unfixing clears the stored text even when text is passed, so no stale fixed
                // value is kept.
                textDataSource.Text = @fixed ? text : null;
                // Null metadata becomes an empty list, so Metadata is never left null by this
                // call.
                textDataSource.Metadata = metadata ?? new List<ITextMetadata>();
            }
        }

        public IComponentDataSourceReader GetReader(IComponentSettings settings)
        {
            if (!(settings is IComponentDataSourceSettings sourceSettings))
            {
                // Null is also returned when no reader supports the source; if more than one does,
                // SingleOrDefault throws.
                return null;
            }
            return _componentDataSourceReaders.SingleOrDefault(c => c.IsSupported(sourceSettings.DataSource));
        }
        #endregion
    }
}

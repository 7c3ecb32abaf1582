namespace Ralsalor.NavigatorPane.Service
{
    using System.Collections.Generic;
    using System.Linq;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    using Norbeza.Infrastructure.Serializers;

    /// <summary>Defines the <see cref="TemplateLengthService" /> class.</summary>
    public class TemplateLengthService : ITemplateLengthService
    {
        #region Fields
        private readonly ISerializer serializer;
        #endregion

        #region Constructors
        /// <summary>Initializes a new instance of the <see cref="TemplateLengthService" /> class.</summary>
        /// <param name="serializer">The serializer<see cref="ISerializer" /></param>
        public TemplateLengthService(ISerializer serializer)
        {
            this.serializer = serializer;
        }
        #endregion

        #region Methods
        /// <summary>The AssureMarkerLength.</summary>
        /// <param name="template">The template<see cref="string" /></param>
        /// <param name="length">The length<see cref="decimal" /></param>
        /// <returns>The <see cref="string" /></returns>
        public string AssureMarkerLength(string template, decimal length)
        {
            // The template is a serialized list of component settings; it must contain exactly one
            // frame, or Single throws.
            var components = this.serializer.Deserialize<List<IComponentSettings>>(template);
            var marker = components.OfType<IFrameSettings>().Single();

            // When the width already matches, the original string is returned unchanged, so no
            // reserialization alters its text.
            if (marker.Width == length)
            {
                return template;
            }

            // The frame's width is the marker length; every other component is written back as
            // deserialized.
            marker.Width = length;
            return this.serializer.Serialize(components);
        }
        #endregion
    }
}

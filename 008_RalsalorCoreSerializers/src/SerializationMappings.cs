using System;
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;

namespace Norbeza.Infrastructure.Serializers
{
    /// <summary>
    /// Type-name bindings of the serializer: a name listed in <see cref="Mappings"/> is read as
    /// its mapped type, every other name as the type it names. Templates written under the
    /// navigator's older settings types (the T-series default templates, projects repaired to 2.17)
    /// are read as the settings of the same name in Norbeza.Core.Components.
    /// </summary>
    public class SerializationMappings : DefaultSerializationBinder, ISerializationMappings
    {
        private const string NavigatorSettingsNamespace = "Ralsalor.NavigatorPane.ViewModels.MarkerComponents.";
        private const string ComponentSettingsNamespace = "Norbeza.Core.Components.Models.Ralsalor.Concrete.";

        public IDictionary<string, Type> Mappings { get; } = new Dictionary<string, Type>();

        public override Type BindToType(string assemblyName, string typeName)
        {
            if (Mappings.TryGetValue(typeName, out var type))
            {
                return type;
            }

            return typeName.StartsWith(NavigatorSettingsNamespace, StringComparison.Ordinal)
                ? base.BindToType("Norbeza.Core.Components", ComponentSettingsNamespace + typeName.Substring(NavigatorSettingsNamespace.Length))
                : base.BindToType(assemblyName, typeName);
        }
    }
}

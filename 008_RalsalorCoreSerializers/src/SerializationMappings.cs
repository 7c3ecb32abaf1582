using System;
using System.Collections.Generic;
using Newtonsoft.Json.Serialization;

namespace Norbeza.Infrastructure.Serializers
{
    /// <summary>
    /// Type-name bindings of the serializer: a name listed in <see cref="Mappings"/> is read as
    /// its mapped type, every other name as the type it names.
    /// </summary>
    public class SerializationMappings : DefaultSerializationBinder, ISerializationMappings
    {
        public IDictionary<string, Type> Mappings { get; } = new Dictionary<string, Type>();

        public override Type BindToType(string assemblyName, string typeName)
        {
            return Mappings.TryGetValue(typeName, out var type) ? type : base.BindToType(assemblyName, typeName);
        }
    }
}

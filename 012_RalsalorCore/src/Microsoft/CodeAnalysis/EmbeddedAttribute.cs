namespace Microsoft.CodeAnalysis;

/// <summary>Indicates that the attributed type is to be embedded in referring assemblies rather than referenced.</summary>
#if SYSTEM_PRIVATE_CORELIB || MICROSOFT_CODEANALYSIS_EMBEDDEDATTRIBUTE_PUBLIC
public
#else
internal
#endif
	sealed class EmbeddedAttribute : System.Attribute
{
}

namespace Norbeza.Infrastructure.Serializers
{
    /// <summary>
    /// What a converter is for: reading interface types back, or the cloud JSON model.
    /// </summary>
    public enum JsonConverterType
    {
        Read,
        Cloud
    }
}

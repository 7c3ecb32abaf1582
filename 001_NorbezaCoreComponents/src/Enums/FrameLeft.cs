/*
 * Left frame edge style, None (0) or Solid (1), converted via ConverterEnum.
 */
namespace Norbeza.Core.Components.Enums
{

	[System.ComponentModel.TypeConverter(typeof(Norbeza.Infrastructure.Serializers.Conversion.ConverterEnum))]
	public enum FrameLeft
	{
		None = 0
		,	Solid = 1
		,
	}
}

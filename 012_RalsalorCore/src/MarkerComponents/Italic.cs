/*
 * On/off italic switch for text; an unset value means Off.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum Italic
	{
		Off,
		On
	}
}

/*
 * On/off bold switch for text; an unset value means Off.
 */
namespace Ralsalor.Core.MarkerComponents
{
	public enum Bold
	{
		Off,
		On
	}
}

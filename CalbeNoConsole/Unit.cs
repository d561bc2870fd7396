/*
 * Units for motor values; Unknown is the first and therefore the default value.
 */
namespace CalbeNoConsole
{
	public enum Unit
	{
		Unknown,
		Steps,
		Degrees,
		Radians
	}
}

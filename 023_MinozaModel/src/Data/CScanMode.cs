/*
 * Lists two C-scan modes, and Normal, as value zero, is the default.
 */
namespace Minoza.Model.Data
{
	public enum CScanMode
	{
		Normal,
		Thickness
	}
}

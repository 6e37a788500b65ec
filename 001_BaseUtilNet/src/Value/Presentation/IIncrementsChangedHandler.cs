/*
 * Declares a parameterless callback with no result.
 */
namespace BaseUtil.Net.Value.Presentation
{
	public delegate void IncrementsChangedHandler();
}

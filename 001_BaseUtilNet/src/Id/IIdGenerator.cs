/*
 * Declares a source of successive T values, with a Reset.
 */
namespace BaseUtil.Net.Id
{
	public interface IIdGenerator<out T>
	{
		T GetNext();
		void Reset();
	}
}

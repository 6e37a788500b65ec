/*
 * Declares two-way conversion between T1 and T2 values.
 */
namespace BaseUtil.Net
{
	public interface IConverter<T1, T2>
	{
		T2 Convert(T1 value);
		T1 ConvertBack(T2 value);
	}
}

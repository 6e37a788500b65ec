/*
 * A T-to-T converter that also exposes a Changed event.
 */
using System;

namespace BaseUtil.Net
{
	public interface IValueConverter<T> : IConverter<T, T>
	{
		event EventHandler Changed;
	}
}

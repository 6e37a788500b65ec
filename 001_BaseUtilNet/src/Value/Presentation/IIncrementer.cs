/*
 * Declares stepping a T value up or down by delta increments chosen from a choice property, with a
 * resolution compatibility check; disposable.
 */
using System;

namespace BaseUtil.Net.Value.Presentation
{
	public interface IIncrementer<T> : IDisposable
	{
		IChoiceProperty<T> Increments { get; }

		T Increment(T value, int delta = 1);
		T Decrement(T value, int delta = 1);

		[Obsolete("Incrementer will not manage resolution compatibility anymore. Delete this property when RatioStrategy is deleted.")]
		T Resolution { get; set; }

		bool IsCompatibleWithResolution(T resolution);
	}
}

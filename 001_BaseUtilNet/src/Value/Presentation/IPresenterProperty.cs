/*
 * A presenter property that adds a read-only flag; IsAvailable is obsolete in its favour.
 */
using System;

namespace BaseUtil.Net.Value.Presentation
{
	public interface IPresenterProperty: IReadOnlyPresenterProperty
	{
		[Obsolete("Should use IsReadOnly instead.")]
		bool IsAvailable { get; }
		bool IsReadOnly { get; }
	}
}

/*
 * Declares a read-only DateTime property that implementing classes must supply.
 */
using System;

namespace Minoza.Model.Tool
{
	public interface IDateTimeProvider
	{
		DateTime DateTime { get; }
	}
}

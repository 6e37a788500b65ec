/*
 * Immutable pairing of a list of available choices with a selected index; the constructor neither
 * checks the index against the list nor copies the list.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Data
{
	public struct ChoiceValueData<T>
	{
		#region Properties

		public IReadOnlyList<T> AvailableValues { get; }

		public int Index { get; }

		#endregion

		#region Constructor

		public ChoiceValueData(IReadOnlyList<T> availableValues, int index)
		{
			this.AvailableValues = availableValues;
			this.Index = index;
		}

		#endregion
	}
}

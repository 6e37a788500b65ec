/*
 * Publishes a first and last context id, with an event that carries both ids as a named tuple.
 */
using System;

namespace Minoza.Model.UltrasoundTechnology.Calibration {
	public interface IContextRange {
		bool IsIndicatorVisible { get; }
		int FirstContextId { get; }
		int LastContextId { get; }
		event Action<(int firstId, int lastId)> ContextRangeChanged;

	}
}

/*
 * Exposes a read-only list of rectangles and a parameterless Changed event.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.Geometry;

namespace Minoza.Model.UltrasoundTechnology.Calibration {
	public interface IUncalibratedArea {
		event Action Changed;
		IReadOnlyList<IReadonlyRectangle> Rectangles { get; }
	}
}

/*
 * Disposable editor for the merged B-scan window's enabled flag and context bounds.
 */
using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.UltrasoundTechnology {
	public interface IMergedBScanWindowEditor : IDisposable {
		IValueProperty<bool> IsEnabled { get; }
		/// <summary>
		/// Bounds are doubles here, though IContextRange exposes ints.
		/// </summary>
		INumericProperty<double> FirstContext { get; }
		INumericProperty<double> LastContext { get; }
		IValueProperty<bool> IsAvailable { get; }
	}
}

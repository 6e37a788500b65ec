/*
 * Describes a beam formation's outputs: contexts, A-scan window, filtering, gate access, ray
 * tracing and two positioning providers, with a Changed event.
 */
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Layout;
using Minoza.Model.UltrasoundTechnology.Gate;
using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.UltrasoundTechnology {
	public interface IUltrasoundFormation {
		event EventHandler Changed;
		IValueProperty<bool> IsLawGenerationSupported { get; }
		IAScanWindow AScanWindow { get; }
		IDataFilteringConfiguration DataFiltering { get; }
		IChoiceProperty<TransceiverMode> TransceiverMode { get; }
		IContextCollection Contexts { get; }
		ICScanGateAccessor CScanGateAccessor { get; }
		IRayTracingAccessor RayTracing { get; }
		/// <summary>
		/// The two providers have different interface types, so they are not interchangeable.
		/// </summary>
		IBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider { get; }
		IContextGatePositioningProvider SoundPathBeamFormationPositioningProvider { get; }
		/// <summary>
		/// A plain settable flag with no notification of its own.
		/// </summary>
		bool ApplySscanDgsCorrection { get; set; }

		void SelectClosestContext(TwoDimensionalPoint pointRatio);
	}
}

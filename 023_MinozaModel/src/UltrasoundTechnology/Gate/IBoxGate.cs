/*
 * Describes a box-shaped gate spanning index and depth ranges, with events for changes, activation
 * and data playback.
 */
using System;

namespace Minoza.Model.UltrasoundTechnology.Gate {
	public enum GateID { I, A, B }

	/// <summary>
	/// Flags let DataPlaybackNeeded report Index (1), Depth (2) or both (3).
	/// </summary>
	[Flags]
	public enum BoxGateComponents { Index = 1 << 0, Depth = 1 << 1 }

	public interface IBoxGate {
		event Action Changed;
		event Action ActivationChanged;
		event Action<BoxGateComponents> DataPlaybackNeeded;

		GateID Id { get; }
		bool Enabled { get; }
		double Threshold { get; }
		double DepthStart { get; }
		double DepthEnd { get; }
		double IndexStart { get; }
		double IndexEnd { get; }
	}
}

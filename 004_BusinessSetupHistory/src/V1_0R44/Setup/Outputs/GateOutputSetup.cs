using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup.Outputs
{
	/// <summary>
	/// Gate Setup Class.
	/// </summary>
	public class GateOutputSetup 
		: IEquatable<GateOutputSetup>
	{
		#region Properties

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public uint ID;

		/// <summary>
		///     Gets or sets the flag to enable the gate.
		/// </summary>
		public bool GateEnabled;
		
		/// <summary>
		///     Gets or sets type of gate setups (True Depth or Sound Path).
		/// </summary>
		public GateConfigurationType GateConfiguration;

		/// <summary>
		/// Gets or sets the gate start position (in mm).
		/// </summary>
		/// <value>
		/// The gate start.
		/// </value>
		public double GateStart;

		/// <summary>
		/// Gets or sets the gate range (in mm).
		/// </summary>
		/// <value>
		/// The gate range.
		/// </value>
		public double GateRange;

		/// <summary>
		///     Gets or sets the gate threshold.
		/// </summary>
		/// <value>
		///     The gate threshold between 0% and 100%.
		/// </value>
		public double Threshold;

		/// <summary>
		///     Gets or sets a value indicating whether this gate is soft processed.
		/// </summary>
		public bool SoftProcessed;

		#endregion

		/// <summary>
		///     Initializes a new instance of the <see cref="GateOutputSetup"/> class.
		/// </summary>
		public GateOutputSetup()
		{
			// The defaults are enabled, true depth, start 0 mm, range 1000 mm and threshold 50 on
			// a 0 to 100 scale. SoftProcessed keeps its default of false.
			GateEnabled = true;
			GateConfiguration = GateConfigurationType.TrueDepth;
			GateStart = 0.0;
			GateRange = 1000.0;
			Threshold = 50.0;
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="GateOutputSetup"/> class.
		/// </summary>
		/// <param name="gateSetup">The gate setup.</param>
		public GateOutputSetup(GateOutputSetup gateSetup)
		{
			// ID is not copied and stays 0. ContextOutputSetup.AddCopyOf assigns the next ID to
			// the copy.
			GateEnabled = gateSetup.GateEnabled;
			GateConfiguration = gateSetup.GateConfiguration;
			GateStart = gateSetup.GateStart;
			GateRange = gateSetup.GateRange;
			Threshold = gateSetup.Threshold;
			SoftProcessed = gateSetup.SoftProcessed;
		}

		#region Equality members

		public bool Equals(GateOutputSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// ID is part of equality, so two gates with identical settings but different IDs are
			// unequal. A copy therefore equals its source only when both carry the same ID. The
			// doubles allow a 1e-14 tolerance.
			return ID == other.ID
				   && GateEnabled == other.GateEnabled
				   && GateConfiguration == other.GateConfiguration
				   && Comparison.AreApproximatelyEqual(GateStart, other.GateStart, 1e-14)
				   && Comparison.AreApproximatelyEqual(GateRange, other.GateRange, 1e-14)
				   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
				   && SoftProcessed == other.SoftProcessed;
		}

		public override bool Equals(object other)
		{
			return Equals(other as GateOutputSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}

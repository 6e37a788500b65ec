using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup.Outputs
{
	/// <summary>
	/// Scan Setup Class.
	/// </summary>
	public class ContextOutputSetup 
		: IEquatable<ContextOutputSetup>
	{
		/// <summary>
		/// Gets or sets the A-Scan context identifier. 
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public uint ID;

		/// <summary>
		/// Gets or sets list containing all GateSetup of the GroupSetup.
		/// </summary>
		public List<GateOutputSetup> GateOutputSetups = new List<GateOutputSetup>();
		
		/// <summary>
		/// Gets or sets the A-Scan context start (position) in millimeter.
		/// </summary>
		/// <value>
		/// The a scan start.
		/// </value>
		public double RequestedAScanStart;

		/// <summary>
		/// Gets or sets the A-Scan context range (length) in millimeter.
		/// </summary>
		/// <value>
		/// The a scan range.
		/// </value>
		public double RequestedAScanRange;

		/// <summary>
		/// Gets or sets the programmed A-Scan context start (position) in millimeter.
		/// </summary>
		/// <value>
		/// The A-Scan start.
		/// </value>
		public double ProgrammedAScanStart;

		/// <summary>
		/// Gets or sets the programmed A-Scan context range (length) in millimeter.
		/// </summary>
		/// <value>
		/// The programmed A-Scan context range.
		/// </value>
		public double ProgrammedAScanRange;

		/// <summary>
		///     Gets or sets the beam delay.
		/// </summary>
		/// <value>
		///     The total delay.
		/// </value>
		public double BeamDelay;

		/// <summary>
		/// The defaults are start 0 and range 3200 mm, and the programmed values mirror the
		/// requested ones.
		/// </summary>
		public ContextOutputSetup()
		{
			RequestedAScanStart = 0;
			RequestedAScanRange = 3200;
			BeamDelay = 0.0;
			ProgrammedAScanStart = 0.0;
			// This assignment must follow the RequestedAScanRange assignment. If it came earlier
			// it would copy the field default of 0.
			ProgrammedAScanRange = RequestedAScanRange;
		}

		/// <summary>
		///     Copy constructor.
		/// </summary>
		/// <param name="other">Context setup.</param>
		public ContextOutputSetup(ContextOutputSetup other)
		{
			// ID is not copied and stays 0. ContextGroupOutputSetup.AddCopyOf assigns the next ID.
			RequestedAScanStart = other.RequestedAScanStart;
			RequestedAScanRange = other.RequestedAScanRange;
			ProgrammedAScanStart = other.ProgrammedAScanStart;
			ProgrammedAScanRange = other.ProgrammedAScanRange;
			BeamDelay = other.BeamDelay;
			foreach (var gateSetup in other.GateOutputSetups)
			{
				AddCopyOf(gateSetup);
			}
		}

		/// <summary>
		/// Override these factories to place derived gate types in the list. AddDefaultGate and
		/// AddCopyOf both create gates through them.
		/// </summary>
		protected virtual GateOutputSetup NewGateOutputSetup()
		{
			return new GateOutputSetup();
		}

		protected virtual GateOutputSetup CreateCopyGateOutputSetup(GateOutputSetup source)
		{
			return new GateOutputSetup(source);
		}

		/// <summary>
		///     Adds the default gate setup.
		/// </summary>
		public void AddDefaultGate()
		{
			var newGateSetup = NewGateOutputSetup();
			// The ID rule matches the one for contexts: the last gate's ID plus one, or 0 for an
			// empty list.
			newGateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			GateOutputSetups.Add(newGateSetup);
		}

		public void AddCopyOf(GateOutputSetup gateSetup)
		{
			var newGateSetup = CreateCopyGateOutputSetup(gateSetup);
			newGateSetup.ID = GateOutputSetups.LastOrDefault()?.ID + 1 ?? 0;
			GateOutputSetups.Add(newGateSetup);
		}

		#region Equality members

		public bool Equals(ContextOutputSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Gates are compared first and in order, so a reordered or extra gate returns false
			// before any scalar is checked. ID must match exactly, and the five doubles allow
			// 1e-14.
			if (!GateOutputSetups.SequenceEqual(other.GateOutputSetups)) return false;

			return ID == other.ID 
			        && Comparison.AreApproximatelyEqual(RequestedAScanStart, other.RequestedAScanStart, 1e-14) 
			        && Comparison.AreApproximatelyEqual(RequestedAScanRange, other.RequestedAScanRange, 1e-14) 
			        && Comparison.AreApproximatelyEqual(ProgrammedAScanStart, other.ProgrammedAScanStart, 1e-14) 
			        && Comparison.AreApproximatelyEqual(ProgrammedAScanRange, other.ProgrammedAScanRange, 1e-14) 
			        && Comparison.AreApproximatelyEqual(BeamDelay, other.BeamDelay, 1e-14);
		}

		public override bool Equals(object other)
		{
			return Equals(other as ContextOutputSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion
	}
}

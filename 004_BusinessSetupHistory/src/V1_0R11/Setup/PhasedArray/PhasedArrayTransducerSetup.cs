// GENERATED, DO NOT EDIT!

using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R11.Setup.PhasedArray
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// The Transducer current setup.
	/// </summary>
	public class PhasedArrayTransducerSetup : IEquatable<PhasedArrayTransducerSetup>
	{
		public string Model;
		public string Serie;
		public string SerialNumber;
		public DateTime ProgrammationDate;
		public double Frequency;
		public PhasedArrayAxisLayoutSetup PrimaryAxis;
		public PhasedArrayAxisLayoutSetup SecondaryAxis;
		public List<PhasedArrayElementSetup> Elements;
		public double Elevation;
		public string Housing;

		public bool Equals(PhasedArrayTransducerSetup other)
		{
			if ( other == null )
			{
				return false;
			}

			// if they are the same reference
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return (
				string.Equals(Model, other.Model)
				&& string.Equals(Serie, other.Serie)
				&& object.Equals(SerialNumber, other.SerialNumber)
				&& ProgrammationDate.Equals(other.ProgrammationDate)
				&& Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
				&& object.Equals(PrimaryAxis, other.PrimaryAxis)
				&& object.Equals(SecondaryAxis, other.SecondaryAxis)
				&& (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements)))
				&& Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14)
				&& string.Equals(Housing, other.Housing)
			);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as PhasedArrayTransducerSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup.PhasedArray
{
	/// <summary>
	///     This class stores setup for the PhasedArray transducer.
	/// </summary>
	public class PhasedArrayTransducerSetup
		: IEquatable<PhasedArrayTransducerSetup>
	{
		/// <summary>
		///     Gets or sets the transducer model.
		/// </summary>
		public string Model;

		/// <summary>
		///     Gets or sets the transducer serie.
		/// </summary>
		public string Serie;

		/// <summary>
		///     Gets or sets the transducer serial number.
		/// </summary>
		public string SerialNumber;

		/// <summary>
		///     Gets or sets the transducer programmation date.
		/// </summary>
		public DateTime ProgrammationDate;

		/// <summary>
		///     Gets or sets the transducer frequency.
		/// </summary>
		public double Frequency;

		/// <summary>
		///     Gets or sets the definition of element organization along the primary axis.
		/// </summary>
		public PhasedArrayAxisLayoutSetup PrimaryAxis;

		/// <summary>
		///     Gets or sets the definition of element organization along the secondary axis.
		/// </summary>
		public PhasedArrayAxisLayoutSetup SecondaryAxis;

		/// <summary>
		///     Gets or sets the definition of which element are connected together in the transducer.
		/// </summary>
		public List<PhasedArrayElementSetup> Elements;

		/// <summary>
		///     Gets or sets the definition of the transducer elevation.
		/// </summary>
		public double Elevation;

		/// <summary>
		///     Gets or sets the transducer housing type.
		/// </summary>
		public string Housing;

		/// <summary>
		///     Gets or sets the transducer configuration type.
		/// </summary>
		/// <value>
		///     The type of the probe configuration.
		/// </value>
		public ProbeConfigurationType ProbeConfigurationType;

		#region IEquatable<PhasedArrayTransducerSetup>

		/// <summary>
		///     Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		///     true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(PhasedArrayTransducerSetup other)
		{
			// Elements may be null on either side; two null lists count as equal.
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Strings compare ordinally and case-sensitively, with two nulls equal.
			// ProgrammationDate uses DateTime.Equals, which compares ticks and ignores Kind.
			// Frequency and Elevation allow a 1e-14 tolerance. Elements compare in order.
			return string.Equals(Model, other.Model) 
				&& string.Equals(Serie, other.Serie)
				&& Equals(SerialNumber, other.SerialNumber)
				&& ProgrammationDate.Equals(other.ProgrammationDate)
				&& Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14)
				&& Equals(PrimaryAxis, other.PrimaryAxis)
				&& Equals(SecondaryAxis, other.SecondaryAxis)
				&& (ReferenceEquals(Elements, other.Elements) || (Elements != null && other.Elements != null && Elements.SequenceEqual(other.Elements)))
				&& Comparison.AreApproximatelyEqual(Elevation, other.Elevation, 1e-14)
				&& ProbeConfigurationType == other.ProbeConfigurationType
			    && string.Equals(Housing, other.Housing);
		}

		/// <summary>
		///     Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
		/// <returns>
		///     <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// The as cast also accepts derived instances, and these are compared on the fields
			// above only.
			var other = obj as PhasedArrayTransducerSetup;
			return other != null && Equals(other);
		}

		/// <summary>
		///     Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		///     A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}

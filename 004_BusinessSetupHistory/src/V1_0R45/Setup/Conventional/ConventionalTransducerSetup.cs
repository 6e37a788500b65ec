using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.Conventional
{
	/// <summary>
	///     This class holds a conventional transducer (aka single element transducer) setup.
	/// </summary>
	public class ConventionalTransducerSetup 
		: IEquatable<ConventionalTransducerSetup>
	{
		/// <summary>
		///     Gets or sets the transducer model name.
		/// </summary>
		public string ModelName;

		/// <summary>
		///     Gets or sets the transducer serie.
		/// </summary>
		public string Serie;

		/// <summary>
		///     Gets or sets the transducer serial number.
		/// </summary>
		public string SerialNumber;

		/// <summary>
		///     Gets or sets the transducer frequency.
		/// </summary>
		public double Frequency;

		/// <summary>
		///     Gets or sets the setup of one conventional rectangular element
		/// </summary>
		public ConventionalRectangularElementSetup RectangularElement;

		/// <summary>
		///     Gets or sets the setup of one conventional round elements.
		/// </summary>
		public ConventionalRoundElementSetup RoundElement;

		#region IEquatable<ConventionalTransducerSetup>

		/// <summary>
		///     Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <returns>
		///     true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
		/// </returns>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(ConventionalTransducerSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// Strings compare ordinally and case-sensitively, with two nulls equal. Frequency
			// allows 1e-14. Both element shapes are compared, and null matches only null. A
			// transducer with only a round element therefore never equals one with only a
			// rectangular element.
			return string.Equals(ModelName, other.ModelName) 
			    && string.Equals(Serie, other.Serie)
				&& Equals(SerialNumber, other.SerialNumber) 
				&& Comparison.AreApproximatelyEqual(Frequency, other.Frequency, 1e-14) 
				&& Equals(RectangularElement, other.RectangularElement)
				&& Equals(RoundElement, other.RoundElement);
		}

		/// <summary>
		///     Determines whether the specified <see cref="System.Object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The other.</param>
		/// <returns>
		///     <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object other)
		{
			// A derived instance passed here is compared on these fields alone.
			var otherSetup = other as ConventionalTransducerSetup;
			return otherSetup != null && Equals(otherSetup);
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

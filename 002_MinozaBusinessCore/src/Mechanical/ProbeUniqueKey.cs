/*
 * Identifies a probe by its connector and by whether it is the receiving side, as a value with
 * equality, hashing and ordering. Ordering compares the connector first and then IsReceiver, with
 * false before true. The operators all go through Equals and CompareTo, so they stay consistent
 * with each other.
 */
namespace Minoza.BusinessCore.Mechanical
{
	using System;
	using Minoza.Model.UltrasoundTechnology;

	/// <summary>
	/// Target probe search parameters: Those parameters identifies a specific probe
	/// to be use to drive or be notified of data source changes
	/// </summary>
	public struct ProbeUniqueKey : IEquatable<ProbeUniqueKey>, IComparable<ProbeUniqueKey>, IComparable
	{
		public ConnectorIdentifier ConnectorIdentifier { get; }

		public bool IsReceiver { get; }

		public ProbeUniqueKey(ConnectorIdentifier connectorIdentifier, bool isReceiver)
		{
			this.ConnectorIdentifier = connectorIdentifier;
			this.IsReceiver = isReceiver;
		}

		public bool Equals(ProbeUniqueKey other)
		{
			// Calls the static object.Equals, so connector equality comes from
			// ConnectorIdentifier's own Equals.
			return Equals(this.ConnectorIdentifier, other.ConnectorIdentifier) && Equals(this.IsReceiver, other.IsReceiver);
		}

		#region Equality & Hashing

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			// A boxed value of any other type compares unequal rather than throwing.
			return obj is ProbeUniqueKey && this.Equals((ProbeUniqueKey)obj);
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			// Multiplies the connector hash by 397 and XORs in the receiver flag, so keys
			// differing only in IsReceiver usually hash differently.
			return this.ConnectorIdentifier.GetHashCode() * 397 ^ this.IsReceiver.GetHashCode();
		}

		/// <inheritdoc />
		public override string ToString()
		{
			// Prints the connector's Identifier property rather than the connector object itself.
			return $"{nameof(this.ConnectorIdentifier)}: {this.ConnectorIdentifier.Identifier}, {nameof(this.IsReceiver)}: {this.IsReceiver}";
		}

		public static bool operator ==(ProbeUniqueKey left, ProbeUniqueKey right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(ProbeUniqueKey left, ProbeUniqueKey right)
		{
			return left.Equals(right) == false;
		}

		#endregion

		#region Comparing

		public int CompareTo(ProbeUniqueKey other)
		{
			int compareResult = this.ConnectorIdentifier.CompareTo(other.ConnectorIdentifier);
			if (compareResult != 0)
			{
				// The connector decides the order; IsReceiver only breaks ties.
				return compareResult;
			}

			return this.IsReceiver.CompareTo(other.IsReceiver);
		}

		public int CompareTo(object obj)
		{
			if (obj == null)
			{
				// Null sorts before every key; a non-null object of another type throws
				// ArgumentException below.
				return 1;
			}

			if ((obj is ProbeUniqueKey) == false)
			{
				throw new ArgumentException($"Object must be of type {nameof(ProbeUniqueKey)}");
			}

			return this.CompareTo((ProbeUniqueKey)obj);
		}

		public static bool operator <(ProbeUniqueKey left, ProbeUniqueKey right)
		{
			return left.CompareTo(right) < 0;
		}

		public static bool operator >(ProbeUniqueKey left, ProbeUniqueKey right)
		{
			return left.CompareTo(right) > 0;
		}

		public static bool operator <=(ProbeUniqueKey left, ProbeUniqueKey right)
		{
			return left.CompareTo(right) <= 0;
		}

		public static bool operator >=(ProbeUniqueKey left, ProbeUniqueKey right)
		{
			return left.CompareTo(right) >= 0;
		}

		#endregion
	}
}

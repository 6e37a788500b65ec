/*
 * Mutable developer settings for timing logs. BufferSize defaults to 500 and
 * OverwriteOldestWhenFull to on, and the class has value equality over all five properties.
 */
namespace Minoza.LayoutPresentation.DeveloperSettings
{
	using System;

	public sealed class LogTimingParams : IEquatable<LogTimingParams>
	{
		public bool Enabled { get; set; }

		public int BufferSize { get; set; } = 500;

		public bool OverwriteOldestWhenFull { get; set; } = true;

		public bool AlsoLogDataDestinationIndividually { get; set; }

		public bool TimeAllProcess { get; set; }

		#region Equals & GetHashCode

		public bool Equals(LogTimingParams other)
		{
			if (other == null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// All five properties take part, so two instances with identical settings compare
			// equal.
			return this.Enabled == other.Enabled && this.BufferSize == other.BufferSize &&
					this.OverwriteOldestWhenFull == other.OverwriteOldestWhenFull && this.AlsoLogDataDestinationIndividually == other.AlsoLogDataDestinationIndividually && this.TimeAllProcess == other.TimeAllProcess;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// Exact type match; since the class is sealed, this equals an "is LogTimingParams"
			// test.
			if (obj.GetType() != this.GetType())
			{
				return false;
			}

			return this.Equals((LogTimingParams)obj);
		}

		public override int GetHashCode()
		{
			// Folds each property in with multiply-by-397 and XOR. Because the properties are
			// settable, changing one after the instance is put in a hashed collection changes its
			// hash.
			return (((((this.Enabled.GetHashCode() * 397) ^ this.BufferSize) * 397) ^ this.OverwriteOldestWhenFull.GetHashCode()) * 397 ^ this.AlsoLogDataDestinationIndividually.GetHashCode()) * 397 ^ this.TimeAllProcess.GetHashCode();
		}

		#endregion
	}
}

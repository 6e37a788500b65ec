using System;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
	/// <summary>
	/// Create sets exactly one of AxisType and PaletteType. A default value has neither and is
	/// invalid.
	/// </summary>
	internal readonly struct ZoomPanIdentifier : IEquatable<ZoomPanIdentifier>
	{
		public readonly uint GroupIdentifier;
		public readonly AxisType? AxisType;
		public readonly PaletteType? PaletteType;

		public bool IsValid => AxisType.HasValue || PaletteType.HasValue;

		/// <summary>
		/// Ensures the identifier is valid.
		/// </summary>
		/// <exception cref="InvalidOperationException">If the <see cref="ZoomPanIdentifier"/> is not valid.</exception>
		public void EnsureValid()
		{
			if (!IsValid)
			{
				throw new InvalidOperationException("Invalid ZoomPanIdentifier.");
			}
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(ZoomPanIdentifier other)
		{
			// The same group with an axis identifier and a palette identifier never compares
			// equal.
			return GroupIdentifier.Equals(other.GroupIdentifier)
				&& AxisType.Equals(other.AxisType)
				&& PaletteType.Equals(other.PaletteType);
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object.
		/// </summary>
		/// <param name="obj">An object to compare with this object.</param>
		public override bool Equals(object obj)
		{
			return obj is ZoomPanIdentifier identifier && Equals(identifier);
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			// Only valid identifiers can be hashed. With neither value set, PaletteType.Value
			// throws InvalidOperationException.
			return AxisType.HasValue
				? (GroupIdentifier, AxisType.Value).GetHashCode()
				: (GroupIdentifier, PaletteType.Value).GetHashCode();
		}

		/// <summary>
		/// The constructor is private so that only the two Create overloads build identifiers.
		/// </summary>
		private ZoomPanIdentifier(uint groupIdentifier, AxisType? axisType, PaletteType? paletteType)
		{
			GroupIdentifier = groupIdentifier;
			AxisType = axisType;
			PaletteType = paletteType;
		}
		
		public static ZoomPanIdentifier Create(uint groupIdentifier, AxisType axisType)
		{
			return new ZoomPanIdentifier(groupIdentifier, axisType, null);
		}
		
		public static ZoomPanIdentifier Create(uint groupIdentifier, PaletteType paletteType)
		{
			return new ZoomPanIdentifier(groupIdentifier, null, paletteType);
		}
	}
}

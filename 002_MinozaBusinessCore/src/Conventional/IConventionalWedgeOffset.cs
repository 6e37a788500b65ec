using System;
namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// <para>Represents a conventional wedge offset.</para>
    /// <para>Its height is determined by the wedge height, without an offset.</para>
	/// <para>There is three locations defined for the OffsetPoint, the wedge "extremities" are the point of view:</para>
	/// <para>- Primary when the offset point is exactly on the wedge height axis.</para>
	/// <para>- Secondary when its X position is -1.</para>
	/// <para>- Tertiary when its X position is 1.</para>
	/// </summary>
    public interface IConventionalWedgeOffset : IEquatable<IConventionalWedgeOffset>
    {
		/// <summary>
		/// Wedge depth equals  wedge nominal height + primary offset.
		/// </summary>
        double Primary { get; }
		/// <summary>
		/// Wedge depth equals  wedge nominal height + secondary offset.
		/// </summary>
		double Secondary { get; }
		/// <summary>
		/// Wedge depth equals  wedge nominal height + tertiary offset.
		/// </summary>
		double Tertiary { get; }
    }
}

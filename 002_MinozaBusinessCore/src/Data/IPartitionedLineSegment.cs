using Minoza.Model.Data;
namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// A straight line segment split into evenly spaced volume positions, from its first point to
    /// its second point.
    /// </summary>
    public interface IPartitionedLineSegment : IPositionAccessor<VolumePosition>
    {
    }
}

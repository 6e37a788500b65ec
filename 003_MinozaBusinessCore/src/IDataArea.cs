using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// The dimension of the data area.
    ///
    ///          
    /// Lends itself to allow coordinate conversions between Patch and distance axis
    /// There are 4 axis configuration possible:
    /// - Resolution and End are Mutable
    /// - Resolution and Start are Mutable
    /// - Start and End are Mutable
    /// - Resolution is Mutable and Start and End have to remain constant
    /// 
    /// Patch axis are always constant, when Start value is changed, the value of the
    /// corresponding reference point on a scan stays constant, same as a cscan number from
    /// start of cscan stays constant.
    /// </summary>
    public interface IDataArea
    {
        /// <summary>
        /// Scan axis limits and step. How they interact depends on which of the axis configurations
        /// is mutable.
        /// </summary>
        IBoundedValue<double> ScanStart { get; }
        IBoundedValue<double> ScanEnd { get; }
        IBoundedValue<double> ScanResolution { get; }
        IReadOnlyDiscreteAxis ScanAxis { get; }

        IBoundedValue<double> IndexStart { get; }
        IBoundedValue<double> IndexEnd { get; }
        IBoundedValue<double> IndexResolution { get; }
        /// <summary>
        /// Observable only, not bounded. It is derived rather than set directly.
        /// </summary>
        IObservableValue<double> IndexCellResolution { get; }
        IObservableValue<bool> IsIndexStartReferencedToZero { get; }
        IReadOnlyDiscreteAxis IndexAxis { get; }
        /// <summary>
        /// True when index positions of several groups share one merged axis.
        /// </summary>
        bool IsIndexAxisMerged { get; }
        /// <summary>
        /// Returns false when the patch position maps to no firing context, and the out value is
        /// then not meaningful.
        /// </summary>
        bool GetFiringContextFromPatchPosition(int scanPosition, int indexPosition, out int firingContext);
        /// <summary>
        /// Same lookup as the patch variant, but positions are distances expressed in the given
        /// unit.
        /// </summary>
        bool GetFiringContextFromDistancePosition(double scanPosition, double indexPosition, UnitType unit, out int firingContext);
    }
}

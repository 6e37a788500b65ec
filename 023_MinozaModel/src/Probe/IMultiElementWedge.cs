/*
 * Describes a single phased array wedge as observable properties. It adds a profiled flag and a
 * wedge diameter, which the dual wedge interface lacks.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe
{
    public interface IMultiElementWedge
    {
        IValueProperty<string> SerialNumber { get; }
        INumericProperty<double> Angle { get; }
        INumericProperty<double> Velocity { get; }
        INumericProperty<double> Height { get; }
        INumericProperty<double> Width { get; }
        INumericProperty<double> PrimaryOffset { get; }
        INumericProperty<double> SecondaryOffset { get; }
        INumericProperty<double> Length { get; }
        INumericProperty<double> TertiaryOffset { get; }
        IChoiceProperty<WedgePartType> WedgePart { get; }
        INumericProperty<double> PartDiameter { get; }
        IValueProperty<bool> IsWedgeInvalid { get; }
        /// <summary>
        /// A plain bool, not an observable property like the other fields here.
        /// </summary>
        bool IsProfiled { get; }
        INumericProperty<double> WedgeDiameter { get; }
        /// <summary>
        /// Return the primary and tertiary offsets in meters as plain doubles.
        /// </summary>
        double GetPrimaryOffsetInMeter();
        double GetTertiaryOffsetInMeter();
    }
}

/*
 * Describes the wedge of a dual phased array probe as observable properties. It has most of the
 * fields of IMultiElementWedge, plus damping, roof and squint angles, and transducer separation.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe
{
    public interface IMultiElementDualWedge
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
        IValueProperty<bool> Damping { get; }
        INumericProperty<double> RoofAngle { get; }
        INumericProperty<double> SquintAngle { get; }
        INumericProperty<double> TransducerSeparation { get; }
        INumericProperty<double> PartDiameter { get; }
        IChoiceProperty<WedgePartType> WedgePart { get; }
        IValueProperty<bool> IsWedgeInvalid { get; }

        /// <summary>
        /// These are plain double getters that sit beside the PrimaryOffset and TertiaryOffset
        /// properties and give those offsets in meters.
        /// </summary>
        double GetPrimaryOffsetInMeter();
        double GetTertiaryOffsetInMeter();
    }
}

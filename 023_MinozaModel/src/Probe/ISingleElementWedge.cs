/*
 * Single element wedge parameters: serial number, wave type choice, Angle and WedgeAngle,
 * velocity, reference point, probe delay and travel.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Probe
{
    public interface ISingleElementWedge
    {
        IValueProperty<string> SerialNumber { get; }
        IChoiceProperty<WaveType> WaveType { get; }
        INumericProperty<double> Angle { get; }
        INumericProperty<double> WedgeAngle { get; }
        INumericProperty<double> Velocity { get; }
        INumericProperty<double> ReferencePoint { get; }
        INumericProperty<double> ProbeDelay { get; }
        INumericProperty<double> Travel { get; }
    }
}

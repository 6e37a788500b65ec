/*
 * Drives simulated encoders. It picks a simulation type, sets positions in millimetres for one
 * encoder or for a first and second encoder, and converts between ticks and millimetres at a given
 * resolution.
 */
using BaseUtil.Net.Value;
using Minoza.Model.Inspection.Encoder;

namespace Minoza.BusinessCore.Mechanical
{
    public interface IEncoderSimulation
    {
        void SetEncoderSimulationType(EncoderSimulationType encoderSimulationType);
        void SetEncoderPosition(EncoderIdentifier encoderIdentifier, double positionInMillimeter);
        void SetEncoderPosition(double firstPositionInMillimeter, double secondPositionInMillimeter);
        double MillimeterToTick(double valueInMillimeter, double encoderResolution);
        double TickToMillimeter(double valueInTicks, double encoderResolution);
    }
}

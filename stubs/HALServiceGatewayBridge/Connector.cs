// Stand-in for the maker's native HAL service gateway bridge (HALServiceGatewayBridge.dll): a
// phased array connector of the instrument, its pulse safety, the probe reported as connected and
// the signalers that call back on hardware events.
using System;

namespace HALServiceGatewayBridge
{
    public interface IPhasedArrayConnector
    {
        IProbe GetConnectedProbe();
        IPulseSafety GetPulseSafety();
    }

    public enum PulseBehavior
    {
        AlwaysPermitted,
        ArmBehavior,
        Continuous
    }

    public interface IPulseSafety
    {
        void SetBehavior(PulseBehavior pulseBehavior);
        PulseBehavior GetBehavior();
    }

    public interface IProbe
    {
        IProbeInfo GetInfo();
    }

    public interface IProbeInfo
    {
        string GetModelName();
        double GetFrequency();
        uint GetElementQuantity();
        uint GetFirstElement();
        double GetElementPitch();
        double GetActiveSurfaceDimX();
        double GetActiveSurfaceDimY();
        double GetReferencePoint();
        IWedgeInfo GetIntegratedWedgeInfo();
    }

    public interface IWedgeInfo
    {
        string GetModelName();
        double GetAngle();
        double GetVelocity();
        double GetPrimaryOffset();
        double GetSecondaryOffset();
        double GetHeight();
    }

    public interface IAdapter
    {
    }

    public enum ConnectableType
    {
    }

    public interface IConnectorSignaler
    {
    }

    public interface ISignaler
    {
        void Subscribe(Action callback);
        void Unsubscribe(Action callback);
    }
}

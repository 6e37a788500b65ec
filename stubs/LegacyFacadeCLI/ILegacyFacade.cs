// Stand-in for the maker's native legacy programming facade (LegacyFacadeCLI.dll): the interface
// through which Online programming sets up the instrument's groups, beams, gates, probe and wedge.
// Groups are given by programming index, beams by context index.
using System.Collections.Generic;
using static LegacyFacadeCLI.LegacyFacadeEnums;
using static LegacyFacadeCLI.LegacyFacadeStructs;

namespace LegacyFacadeCLI
{
    public interface ILegacyFacade
    {
        void LoadDefaultSetup();

        void SetGroupQuantity(uint groupQuantity);
        void SetGroupType(uint group, ConnectorType connectorType, GroupType groupType);
        uint GetContextQuantity(uint group);
        uint GetCurrentContextIndex(uint group);
        void ApplyLaws(uint group, LawInput input, LawGenerationOptions options, List<LawOutput> laws);

        Probe GetProbeInformation(uint group, ProbeMode probeMode);
        void SetProbe(uint group, Probe probe, ProbeMode probeMode);
        Wedge GetWedgeInformation(uint group, ProbeMode probeMode);
        void SetWedge(uint group, Wedge wedge, ProbeMode probeMode);
        UltrasoundMode GetUltrasoundMode(uint group);
        WaveType GetWaveType(uint group);

        uint GetPulser(uint group);
        void SetPulser(uint group, uint pulser);
        uint GetReceiver(uint group);
        void SetReceiver(uint group, uint receiver);
        ReceiverMode GetReceiverMode(uint group);
        void SetReceiverMode(uint group, ReceiverMode receiverMode);

        double GetFrequency(uint group);
        void SetFrequency(uint group, double frequency);
        EditDoubleSettings GetFrequencySettings(uint group);
        double GetPulseWidth(uint group);
        void SetPulseWidth(uint group, double pulseWidth);
        void SetPulseWidthToAuto(uint group);
        PulseWidthType GetPulseWidthType(uint group);
        EditDoubleSettings GetPulseWidthSettings(uint group);

        double GetVelocity(uint group);
        void SetVelocity(uint group, double velocity, uint referenceContext);
        double GetWedgeDelay(uint group);
        void SetWedgeDelay(uint group, double wedgeDelay);
        BeamFormationType GetBeamFormationType(uint group);
        void SetBeamFormationType(uint group, BeamFormationType beamFormationType);
        double GetBeamDelay(uint group, uint context);
        void SetBeamDelay(uint group, uint context, double beamDelay);
        double GetBeamAngle(uint group, uint context);
        void SetBeamAngle(uint group, uint context, double angle);
        double GetBeamSkewAngle(uint group, uint context);
        double GetBeamPrimaryOffset(uint group, uint context);

        double GetGain(uint group);
        void SetGain(uint group, double gain);
        EditDoubleSettings GetGainSettings(uint group);
        double GetBeamGain(uint group, uint context);
        void SetBeamGain(uint group, uint context, double beamGain);
        EditDoubleSettings GetBeamGainSettings(uint group, uint context);
        double GetSumGain(uint group, uint context);
        void SetSumGain(uint group, uint context, double sumGain);
        void SetSumGainToAuto(uint group, uint context);
        bool IsSumGainAutomatic(uint group, uint context);
        EditDoubleSettings GetSumGainSettings(uint group, uint context);

        double GetAscanStart(uint group, uint context);
        void SetAscanStart(uint group, uint context, double start);
        double GetAscanRange(uint group, uint context);
        void SetAscanRange(uint group, uint context, double range);
        double GetProgrammedAscanRange(uint group, uint context);
        double GetRequestedAscanRangeInSeconds(uint group, uint context);
        AscanExtraRangeType GetAScanExtraRange(uint group);
        void SetAScanExtraRange(uint group, AscanExtraRangeType extraRange);
        AScanSynchronizationType GetAScanSynchronization(uint group);
        void SetAScanSynchronization(uint group, AScanSynchronizationType synchronization);
        PointsQuantityMode GetPointsQuantityMode(uint group);
        void SetPointsQuantityMode(uint group, PointsQuantityMode mode);
        void SetPointsQuantity(uint group, uint quantity);
        uint GetPointQuantityResolution(uint group);
        Rectification GetRectification(uint group);
        void SetRectification(uint group, Rectification rectification);
        double GetReject(uint group);
        void SetReject(uint group, double level);
        EditDoubleSettings GetRejectSettings(uint group);
        uint GetAveragingFactor(uint group);
        void SetAveragingFactor(uint group, uint factor);
        uint GetMaximalAveragingFactor(uint group);
        bool IsVideoFilterEnabled(uint group);
        void EnableVideoFilter(uint group);
        void DisableVideoFilter(uint group);
        EditDoubleSettings GetAcquisitionRateSettings();

        void SetGateByContextMode();
        void SetGateByGroupMode();
        void SetGateGeometry(uint group, Gate gate, GateGeometry geometry);
        GateSynchronization GetGateSynchronization(uint group, Gate gate);
        void SetGateSynchronization(uint group, uint context, Gate gate, GateSynchronization synchronization);
        GateMeasurementMode GetGateMeasurementMode(uint group, Gate gate);
        void SetGateMeasurementMode(uint group, Gate gate, GateMeasurementMode mode);
        GatePeakMode GetGatePeakMode(uint group, Gate gate);
        void SetGatePeakMode(uint group, Gate gate, GatePeakMode mode);
    }
}

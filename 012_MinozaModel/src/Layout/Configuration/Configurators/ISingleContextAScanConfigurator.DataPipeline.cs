/*
 * Adds data-pipeline setup to the partial A-scan configurator interface. It covers position
 * correction, turning the envelope on or off and clearing it, and choosing where the context comes
 * from. The context can be a fixed context id or gate-based amplitude, thickness or position
 * conditions. It also registers a per-cycle data handler, which returns a group data accessor.
 */
using Minoza.BusinessCore;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Layout.Configuration.Configurators
{
    internal partial interface ISingleContextAScanConfigurator
    {
        void SetPositionCorrectionLevel (UltrasoundPositionCorrectionLevel correctionLevel);
        void SetEnvelopeEnabled (bool isEnvelopeEnabled);
        void ClearEnvelope();

        void SetContextSourceNormal (uint contextId);
        void SetAmplitudeContextTracking (GateID gateId, SourceContextConfiguration.SourceCondition condition);
        /// <summary>
        /// The second gate and its event type come before the first gate in the parameter list.
        /// </summary>
        void SetThicknessSource (GateID secondGateId, GateEventType secondGateEventType,
                                 GateID firstGateId, GateEventType firstGateEventType,
                                 SourceContextConfiguration.SourceCondition condition);

        void SetPositionSource (GateID gateId, GateEventType gateEventType,
                                SourceContextConfiguration.SourceCondition condition);

        void SetContextSource (uint contextId);

        IGroupDataAccessor RegisterCycleDataHandler (BusinessCycleDataHandler dataHandler);
    }
}

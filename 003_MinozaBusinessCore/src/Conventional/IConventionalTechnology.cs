/*
 * Entry point to conventional technology: connectors keyed by identifier, beam parameter factories
 * for defaults and for context groups, and time-corrected gain. The Try methods use the
 * bool-plus-out pattern to find beam parameters by group id, or a connector by identifier or by
 * predicate.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalTechnology
    {
        IReadOnlyDictionary<ConnectorIdentifier, IConventionalConnector> Connectors { get; }
        IBeamGenerationParametersFactory DefaultBeamParametersFactory { get; }
        IContextGroupBeamGenerationParametersFactory GroupBeamParametersFactory { get; }
        ITimeCorrectedGain TimeCorrectedGain { get; }

        bool TryGetBeamParameters(uint groupId, out IConventionalBeamGenerationParameters conventionalParameters);
        bool TryGetConnector(ConnectorIdentifier identifier, out IConventionalConnector phasedArrayConnector);
        /// <summary>
        /// With a predicate, the implementation decides which connector comes back when several
        /// match.
        /// </summary>
        bool TryGetConnector(Predicate<IConventionalConnector> predicate, out IConventionalConnector conventionalConnector);
    }
}

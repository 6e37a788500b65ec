/*
 * Gives access to the phased-array side of an instrument: connectors by identifier, a beam
 * generator, factories for default and per-group beam parameters, and time-corrected gain. Beam
 * parameters are fetched by kind through Try methods keyed by group id. Connectors can be looked
 * up by identifier or by predicate.
 */
using System.Collections.Generic;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.PhasedArray
{
    public interface IPhasedArrayTechnology
    {
        IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> Connectors { get; }

        IBeamGenerator BeamGenerator { get; }

        IBeamGenerationParametersFactory DefaultBeamParametersFactory { get; }

        IContextGroupBeamGenerationParametersFactory GroupBeamParametersFactory { get; }

        ITimeCorrectedGain TimeCorrectedGain { get; }

        bool TryGetSectorialBeamParameters(uint groupId, out ISectorialBeamGenerationParameters sectorialParameters);

        bool TryGetLinearBeamParameters(uint groupId, out ILinearBeamGenerationParameters linearParameters);

        bool TryGetCompoundBeamParameters(uint groupId, out ICompoundBeamGenerationParameters compoundParameters);

        /// <summary>
        /// These overloads differ only in the out parameter's type, so overload resolution picks a
        /// phased-array or a conventional lookup from the variable the caller passes.
        /// </summary>
        bool TryGetConnector(ConnectorIdentifier identifier, out IPhasedArrayConnector conventionalConnector);

        bool TryGetConnector(ConnectorIdentifier identifier, out IConventionalConnector phasedArrayConnector);

        bool TryGetConnector(System.Predicate<IConventionalConnector> predicate, out IConventionalConnector conventionalConnector);

        bool TryGetConnector(System.Predicate<IPhasedArrayConnector> predicate, out IPhasedArrayConnector phasedArrayConnector);
    }
}
